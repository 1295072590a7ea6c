using System;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Arguments of ISignalEnsureVisible.EnsureVisible: the raising component is to be scrolled into view.
    /// </summary>
    public class EnsureVisibleEventArgs : EventArgs
    {
    }
}
