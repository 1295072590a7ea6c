// Host API stand-in: Autodesk.Pelvotor.Api.Application, the members the TimeLiner uses: the application's
// progress report (one at a time: BeginProgress gives it, EndProgress ends it) and the events raised
// around a change of the main document.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        private static Progress s_progress;

        /// <summary>Starts a progress report for a long operation; EndProgress ends it.</summary>
        public static Progress BeginProgress()
        {
            s_progress = new Progress();
            return s_progress;
        }

        public static void EndProgress()
        {
            s_progress = null;
        }

        /// <summary>Raised before the main document is replaced.</summary>
        public static event EventHandler<EventArgs> MainDocumentChanging;

        /// <summary>Raised after the main document was replaced.</summary>
        public static event EventHandler<EventArgs> MainDocumentChanged;
    }
}
