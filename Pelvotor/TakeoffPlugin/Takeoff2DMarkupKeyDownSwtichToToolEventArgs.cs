/*
 * Carries the pressed Windows Forms key. A handler that acts on it sets Handle, which starts
 * false.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class Takeoff2DMarkupKeyDownSwtichToToolEventArgs : EventArgs
    {
        public Takeoff2DMarkupKeyDownSwtichToToolEventArgs(Keys key)
        {
            Keys = key;
        }

        public Keys Keys { get; private set; }
        public bool Handle { get; set; }
    }
}
