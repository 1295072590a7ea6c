// Host API stand-in: Autodesk.Pelvotor.Api.Application's MainDocumentChanging and MainDocumentChanged,
// told around a change of the main document, and its options.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static event EventHandler<EventArgs> MainDocumentChanging;

        public static event EventHandler<EventArgs> MainDocumentChanged;

        public static ApplicationOptions Options { get; } = new ApplicationOptions();
    }
}
