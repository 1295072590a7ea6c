// Host API stand-in (Autodesk.Pelvotor.Api.Application, partial): the progress events a running
// Progress reports through (the GUI's progress dialog listens), and the window that shows them. Each
// event is raised by the Report… method of the same name.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static event EventHandler<ProgressSubOperationBeganEventArgs> ProgressSubOperationBegan;
        public static event EventHandler<ProgressSubOperationEndedEventArgs> ProgressSubOperationEnded;
        public static event EventHandler<ProgressUpdatingEventArgs> ProgressUpdating;
        public static event EventHandler<ProgressMessageReportingEventArgs> ProgressMessageReporting;
        public static event EventHandler<ProgressErrorReportingEventArgs> ProgressErrorReporting;
        public static event EventHandler<ProgressVisibilityEventArgs> ProgressVisibility;

        public static void ReportProgressSubOperationBegan(ProgressSubOperationBeganEventArgs e) { ProgressSubOperationBegan?.Invoke(null, e); }
        public static void ReportProgressSubOperationEnded(ProgressSubOperationEndedEventArgs e) { ProgressSubOperationEnded?.Invoke(null, e); }
        public static void ReportProgressUpdating(ProgressUpdatingEventArgs e) { ProgressUpdating?.Invoke(null, e); }
        public static void ReportProgressMessage(ProgressMessageReportingEventArgs e) { ProgressMessageReporting?.Invoke(null, e); }
        public static void ReportProgressError(ProgressErrorReportingEventArgs e) { ProgressErrorReporting?.Invoke(null, e); }
        public static void ReportProgressVisibility(ProgressVisibilityEventArgs e) { ProgressVisibility?.Invoke(null, e); }
    }
}
