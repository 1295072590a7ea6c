/*
 * Carries no data; raising the event is the whole signal.
 */
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class Takeoff2DMarkupPasteMissingEventArgs : EventArgs
    {
        public Takeoff2DMarkupPasteMissingEventArgs()
        {
        }
    }
}
