/*
 * A help file and topic with an override event, and a context menu that is shown at a given point.
 */
using System.Drawing;
namespace PelvoTor.Gui.Interface
{
  public interface IHelp
  {
    string HelpFile { get; set; }
    string HelpID { get; set; }
    void ShowHelp();
    event OverrideHelpHandler OverrideHelpEvent;
  }
  public interface IContextMenu
  {
    IMenu ContextMenu { get; set; }
    void ShowContextMenu(Point pos);
  }
}
