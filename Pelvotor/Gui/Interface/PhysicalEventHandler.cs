using System;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// A managed delegate that processes an event.
    /// </summary>
    /// <param name="senderName">The name of the UI element that generated the event.</param>
    /// <param name="e">An empty argument.</param>
    public delegate void PhysicalEventHandler(string senderName, EventArgs e);

}
