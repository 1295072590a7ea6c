/*
 * Lays a labeled slider and a text box out in a two-column grid that fills the pair. The slider
 * column stretches horizontally, and the text box stays right-aligned at its own size.
 */
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class LabeledSliderPair : LogControlPairT<LogLabeledSlider, LogTextBox>
    {
        protected override void CreateLayout()
        {
            IGridLayout grid = Layout.AddGridPanel();
            grid.LayoutProperties.Dock = DockPosition.Fill;

            IControlLayoutItem left = grid.AddControl(LeftControl);
            left.CellProperties = new CellProperties(0, 0, 1, 1,
                AlignH.Center, AlignV.Baseline, NWDirection.Horizontal);

            IControlLayoutItem right = grid.AddControl(RightControl);
            right.CellProperties = new CellProperties(1, 0, 1, 1,
                AlignH.Right, AlignV.Baseline, NWDirection.None);
        }
    }
}
