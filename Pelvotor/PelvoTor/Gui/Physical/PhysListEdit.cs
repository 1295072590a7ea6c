/*
 * A PhysCombo whose base control is a WinForms ComboBox in Simple style, with its list always
 * open, showing each item's "Text" member.
 */
using PelvoTor.Gui.Events;
namespace PelvoTor.Gui.Physical
{
    public class PhysListEdit : PhysCombo
    {
        protected override void SetBaseControl()
        {
            System.Windows.Forms.ComboBox combo = new System.Windows.Forms.ComboBox();
            combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            combo.DisplayMember = "Text";
            baseControl = combo;
        }
    }
}
