/*
 * Supplies a Simple-style ComboBox, whose edit field and list are always both shown, listing items
 * by their Text property.
 */
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Physical {
    public class PhysListEdit : PhysCombo {
        protected override void SetBaseControl() {
            ComboBox combo = new ComboBox();

            combo.DropDownStyle = ComboBoxStyle.Simple;
            combo.DisplayMember = "Text";

            baseControl = combo;
        }
    }
}
