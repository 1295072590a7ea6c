// Host API stand-in: the event arguments of Application's progress events
// (Autodesk.Pelvotor.Api.Progress…EventArgs): the Progress they come from and what it reports.
using System;

namespace Autodesk.Pelvotor.Api
{
    public abstract class ProgressEventArgs : EventArgs
    {
        protected ProgressEventArgs(Progress progress)
        {
            Progress = progress;
        }

        public Progress Progress { get; }

        /// <summary>Set by a listener that has shown the report.</summary>
        public bool Handled { get; set; }
    }

    public class ProgressSubOperationBeganEventArgs : ProgressEventArgs
    {
        public ProgressSubOperationBeganEventArgs(Progress progress, string message) : base(progress)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class ProgressSubOperationEndedEventArgs : ProgressEventArgs
    {
        public ProgressSubOperationEndedEventArgs(Progress progress) : base(progress)
        {
        }
    }

    public class ProgressUpdatingEventArgs : ProgressEventArgs
    {
        public ProgressUpdatingEventArgs(Progress progress, double overallFractionDone, double subOperationFractionDone) : base(progress)
        {
            OverallFractionDone = overallFractionDone;
            SubOperationFractionDone = subOperationFractionDone;
        }

        public double OverallFractionDone { get; }

        public double SubOperationFractionDone { get; }
    }

    public class ProgressMessageReportingEventArgs : ProgressEventArgs
    {
        public ProgressMessageReportingEventArgs(Progress progress, string message) : base(progress)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class ProgressErrorReportingEventArgs : ProgressEventArgs
    {
        public ProgressErrorReportingEventArgs(Progress progress, string message, bool isFileError) : base(progress)
        {
            Message = message;
            IsFileError = isFileError;
        }

        public string Message { get; }

        /// <summary>True when the error is about the file being worked on (Progress.WorkingFileName).</summary>
        public bool IsFileError { get; }
    }

    public class ProgressVisibilityEventArgs : ProgressEventArgs
    {
        public ProgressVisibilityEventArgs(Progress progress, bool wantVisible) : base(progress)
        {
            WantVisible = wantVisible;
        }

        public bool WantVisible { get; }
    }
}
