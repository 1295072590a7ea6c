/*
 * Contract for one dockable window's layout: its floating size and location, dock position, and
 * closed and auto-hide flags.
 */
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Interface
{
    public interface IDockWindowLayout : IWndLayout, IDialogControlLayout
    {
        Size FloatingSize { get; set; }
        Point FloatingLocation { get; set; }
        DockPosition DockPosition { get; set; }
        bool Closed { get; set; }
        bool AutoHide { get; set; }
    }
}
