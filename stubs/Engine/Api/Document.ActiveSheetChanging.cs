// Host API stand-in: Autodesk.Pelvotor.Api.Document (partial): ActiveSheetChanging, which the takeoff panels
// listen to; raised before another sheet is made current (TrySetActiveSheet).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        public event EventHandler<EventArgs> ActiveSheetChanging;
    }
}
