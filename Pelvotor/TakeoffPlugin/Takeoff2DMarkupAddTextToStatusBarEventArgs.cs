/*
 * Carries the status-bar text, fixed at construction. Null or empty text is passed through without
 * any check.
 */
using System;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class Takeoff2DMarkupAddTextToStatusBarEventArgs : EventArgs
    {
        public Takeoff2DMarkupAddTextToStatusBarEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
