// The program's own missing class NWToolbarSliderBase (no file held it), written from its caller
// (PhysToolbarSlider): the slider control that toolbars and dialogs show for a LogToolbarSlider.
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
    /// <summary>
    /// A flat track bar sized for a toolbar row.
    /// </summary>
    public class NWToolbarSliderBase : TrackBar
    {
        public NWToolbarSliderBase()
        {
            TickStyle = TickStyle.None;
            AutoSize = false;
            Height = 22;
        }
    }
}
