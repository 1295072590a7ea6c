// Host API stand-in: Autodesk.Pelvotor.Api.Document (partial): ActiveSheetChanged, which the viewpoints
// pane listens to; raised when another sheet is made current (TrySetActiveSheet).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        public event EventHandler<EventArgs> ActiveSheetChanged;
    }
}
