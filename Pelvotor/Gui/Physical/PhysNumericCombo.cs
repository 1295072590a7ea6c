/*
 * Halves the combo's current width, switches off auto-sizing so the new size holds, and makes that
 * size its minimum.
 */
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Physical {
    public class PhysNumericCombo : PhysCombo {
        protected override void SetControlStyle() {
            BaseCtrl.AutoSize = false;
            BaseCtrl.Size = new Size(BaseCtrl.Width / 2, BaseCtrl.Height);
            BaseCtrl.MinimumSize = BaseCtrl.Size;
        }
    }
}
