// Host API stand-in: Autodesk.Pelvotor.Api.Document (partial): ActiveSheetChanging, which the takeoff panels
// listen to. The stand-in document's active sheet does not change, so it is never raised.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
#pragma warning disable 67
        public event EventHandler<EventArgs> ActiveSheetChanging;
#pragma warning restore 67
    }
}
