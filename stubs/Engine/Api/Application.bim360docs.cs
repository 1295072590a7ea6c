// Host API stand-in: Application.ActiveDocumentChanged, GuiDestroying and BeginProgress with a message. The stand-in host has one
// document for its whole life, so the active document never changes; the window that hosts the
// program raises GuiDestroying as it closes (OnGuiDestroying).
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static event EventHandler<EventArgs> ActiveDocumentChanged;

        public static event EventHandler<EventArgs> GuiDestroying;

        public static void OnGuiDestroying()
        {
            GuiDestroying?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Starts a progress report with its title and first message.</summary>
        public static Progress BeginProgress(string title, string message)
        {
            Progress progress = BeginProgress(title);
            progress.BeginSubOperation(1.0, message);
            return progress;
        }

        internal static void OnActiveDocumentChanged()
        {
            ActiveDocumentChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
