// Host API stand-in: Autodesk.Pelvotor.Api.Document (partial): ActiveSheetChanged, which the viewpoints
// pane listens to. The stand-in document's active sheet is its one 3D sheet and does not change, so it
// is never raised.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
#pragma warning disable 67
        public event EventHandler<EventArgs> ActiveSheetChanged;
#pragma warning restore 67
    }
}
