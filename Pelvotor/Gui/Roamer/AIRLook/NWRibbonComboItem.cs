/*
 * A ribbon command item used for the combo's entries, which runs the shared ribbon item
 * initialization once it is initialized.
 */
using System;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
  public class NWRibbonComboItem : Autodesk.Windows.RibbonCommandItem
  {

    public NWRibbonComboItem()
    {
      Initialized += NWRibbonComboItem_Initialized;
    }

    /// <summary>
    /// Initializer for the NWRibbonComboItem
    /// </summary>
    private void NWRibbonComboItem_Initialized(object sender, EventArgs e)
    {
      NWRibbonUtil.InitializeRibbonItem(this);
    }
  }
}
