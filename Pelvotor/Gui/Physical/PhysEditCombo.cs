/*
 * Makes the combo editable: a DropDown-style ComboBox that shows each item through its Text
 * property, and otherwise behaves as PhysCombo.
 */
namespace Autodesk.Pelvotor.Gui.Physical
{   
   public class PhysEditCombo : PhysCombo
   {
      protected override void SetBaseControl()
      {
         System.Windows.Forms.ComboBox combo =
            new System.Windows.Forms.ComboBox();
         combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
         combo.DisplayMember = "Text";
         baseControl = combo;
      }
   }  
}
