// Engine stand-in: Autodesk.Pelvotor.Api.Application's events around the main document (changing/changed,
// the references its files resolve), the GUI's creation and the idle loop, and the product's name
// (Application.Version). The window that hosts the program raises GuiCreated and Idle.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        /// <summary>A file reference is about to be resolved: a handler may name the file to open instead.</summary>
        public static event EventHandler<FileResolvingEventArgs> FileResolving;

        public static event EventHandler<FileResolvedEventArgs> FileResolved;

        public static event EventHandler<EventArgs> GuiCreated;

        public static event EventHandler<EventArgs> Idle;

        public static partial class Version
        {
            public static string RuntimeProductName
            {
                get { return "Pelvotor"; }
            }

            public static int RuntimeMajor { get; set; }

            public static int RuntimeMinor { get; set; }
        }

        private static void ChangeMainDocument(Document document)
        {
            MainDocumentChanging?.Invoke(null, EventArgs.Empty);
            s_document = document;
            RaiseMainDocumentChanged();
        }

        /// <summary>Raised by the window that hosts the program once its GUI exists.</summary>
        public static void OnGuiCreated()
        {
            GuiCreated?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Raised by the window that hosts the program when its message loop goes idle.</summary>
        public static void OnIdle()
        {
            Idle?.Invoke(null, EventArgs.Empty);
        }

        internal static void OnFileResolving(FileResolvingEventArgs e)
        {
            FileResolving?.Invoke(null, e);
        }

        internal static void OnFileResolved(FileResolvedEventArgs e)
        {
            FileResolved?.Invoke(null, e);
        }
    }
}
