/*
 * A command bar layout that is created with the toolbar bar type.
 */
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Command;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  public class ToolbarLayout : LegacyCommandBarLayout
  {
    public ToolbarLayout(string id) : 
      base(id, NWCommandType.Toolbar) { }
  }
}
