/*
 * A command bar layout that is created with the menu bar type.
 */
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Command;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  public class MenuBarLayout : LegacyCommandBarLayout
  {
    public MenuBarLayout(string id) : base(id, NWCommandType.Menu) { }
  }
}
