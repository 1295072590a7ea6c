/*
 * Names the markup tool mode to switch to and the reason for the switch. Both are set only by the
 * constructor, so all handlers of one raise see the same request.
 */
using System;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class Takeoff2DMarkupSwtichToToolEventArgs : EventArgs
    {
        public Takeoff2DMarkupSwtichToToolEventArgs(MarkupToolMode toolMode, SwitchToolReason switchReason)
        {
            Tool = toolMode;
            SwitchReason = switchReason;
        }

        public MarkupToolMode Tool { get; private set; }
        public SwitchToolReason SwitchReason { get; private set; }
    }
}
