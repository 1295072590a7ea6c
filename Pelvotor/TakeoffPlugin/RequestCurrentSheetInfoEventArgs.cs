/*
 * A request that starts empty: a handler fills SheetInfo, which stays null if none does.
 */
using System;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class RequestCurrentSheetInfoEventArgs : EventArgs
    {
        public Takeoff2DSheetInfo SheetInfo { get; set; }
    }
}
