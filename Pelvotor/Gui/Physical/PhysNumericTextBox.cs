/*
 * Halves the text box's current width, turns off auto-sizing so that size holds, and fixes it as
 * the minimum size.
 */
using System.Windows.Forms;


using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Physical
{
    public class PhysNumericTextBox : PhysTextBox
    {
        protected override void SetControlStyle()
        {
            BaseCtrl.AutoSize = false;
            BaseCtrl.Size = new System.Drawing.Size(BaseCtrl.Width / 2, BaseCtrl.Height);
            BaseCtrl.MinimumSize = BaseCtrl.Size;
        }
    }
}
