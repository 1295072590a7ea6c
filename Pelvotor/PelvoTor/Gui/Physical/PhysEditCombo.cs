using System.Windows.Forms;

namespace PelvoTor.Gui.Physical
{
    ///<summary>
    /// Physical implementation of a LogCombo with Text property
    ///</summary>
    public class PhysEditCombo : PhysCombo
    {
        /// <summary>
        /// Sets BaseControl to a new System.Windows.Forms.Combobox and does basic configuration set up
        /// </summary>
        protected override void SetBaseControl()
        {
            ComboBox control = new ComboBox();
            // DropDown lets the user type text that need not match any list item.
            control.DropDownStyle = ComboBoxStyle.DropDown;//allow text editing
            control.DisplayMember = "Text";
            this.baseControl = control;
        }
    }
}
