/*
 * Pairs a fixed tool handle with an enabled flag. IsEnable has a public setter, so handlers can
 * overwrite it and the raiser can read the final value.
 */
using System;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class Takeoff2DMarkupToolIsEnabledEventArgs : EventArgs
    {
        public Takeoff2DMarkupToolIsEnabledEventArgs(Takeoff2DToolHandle tool, bool isEnabled)
        {
            Tool = tool;
            IsEnable = isEnabled;
        }

        public Takeoff2DToolHandle Tool { get; private set; }
        public bool IsEnable { get; set; }
    }
}
