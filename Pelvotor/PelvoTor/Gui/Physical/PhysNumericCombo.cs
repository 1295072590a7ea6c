/*
 * Turns off AutoSize, narrows the combo to half its width, and pins that size as the minimum.
 */
namespace PelvoTor.Gui.Physical
{
    public class PhysNumericCombo : PhysCombo
    {
        protected override void SetControlStyle()
        {
            BaseCtrl.AutoSize = false;
            BaseCtrl.Size = new System.Drawing.Size(BaseCtrl.Width / 2, BaseCtrl.Height);
            BaseCtrl.MinimumSize = BaseCtrl.Size;
        }
    }
}
