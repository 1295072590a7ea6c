// Host API stand-in: Autodesk.Pelvotor.Api.Application's MainDocumentChanging and MainDocumentChanged,
// told around a change of the main document (the stand-in host keeps one main document, so they are
// told only if it is replaced).
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static event EventHandler<EventArgs> MainDocumentChanging;

        public static event EventHandler<EventArgs> MainDocumentChanged;
    }
}
