// Host API stand-in: Autodesk.Pelvotor.Api.Application, the members the TimeLiner uses beside the
// rendering ones: a progress report with no title, and the event raised before the main document is
// replaced.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        /// <summary>Starts a progress report for a long operation; EndProgress ends it.</summary>
        public static Progress BeginProgress()
        {
            s_progress = new Progress();
            return s_progress;
        }

        /// <summary>Raised before the main document is replaced.</summary>
        public static event EventHandler<EventArgs> MainDocumentChanging;
    }
}
