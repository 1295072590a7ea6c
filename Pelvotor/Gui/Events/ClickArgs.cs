using System;

namespace Autodesk.Pelvotor.Gui.Events
{
    /// <summary>
    /// Defines the event argument for a Click event.  Always no argument.
    /// </summary>
    ///
    /// <remarks>
    /// Used by some of the UI elements.
    /// </remarks>
    public class ClickArgs : EventArgs
    {
    }
}
