/*
 * Layout contract for a dock group, which also counts as a dock window layout itself.
 */
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Interface
{
    public interface IDockGroupLayout : IDockLayout, IDockWindowLayout, IWndLayout, IDialogControlLayout
    {
        DockGroupType GroupType { get; set; }
        int ActiveTabIndex { get; set; }
        Size CalculateSize();
    }
}
