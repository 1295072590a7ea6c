// Engine stand-in: Autodesk.Pelvotor.Api.Application, the members the rendering and appearance
// plug-ins call: the GUI that hosts the program (set by the main window; null without one), the
// main document changing, a progress report, and UI strings by key.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        private static Progress s_progress;

        /// <summary>The main window's GUI, set by the main window when it starts; null before.</summary>
        public static IApplicationGui Gui { get; set; }

        /// <summary>Raised when another document becomes the main document.</summary>
        public static event EventHandler<EventArgs> MainDocumentChanged;

        internal static void RaiseMainDocumentChanged()
        {
            MainDocumentChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Starts a progress report (one at a time); EndProgress ends it.</summary>
        public static Progress BeginProgress(string title)
        {
            s_progress = new Progress();
            s_progress.BeginSubOperation(1.0, title);
            return s_progress;
        }

        public static void EndProgress()
        {
            s_progress = null;
        }

        public static partial class Resources
        {
            /// <summary>The UI string of the key; the key itself when there is none.</summary>
            public static string GetString(string key)
            {
                return GetStringSafe(key);
            }
        }
    }
}
