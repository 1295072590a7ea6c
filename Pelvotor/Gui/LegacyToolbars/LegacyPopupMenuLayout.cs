/*
 * Builds an editable popup menu layout, either empty from an id or by converting an existing
 * menu's commands into references in the same order.
 */
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Command;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  public class LegacyPopupMenuLayout : PopupMenuDefinition, IPopupMenuLayout
  {
    public LegacyPopupMenuLayout(string id) : base(id)
    {
      AllowCustomize = true;
    }

    public LegacyPopupMenuLayout(IPopupMenu menu) 
      : this(menu.CommandId)
    {
      // A null menu icon becomes an empty string.
      Icon = string.IsNullOrEmpty(menu.Icon) ? string.Empty : menu.Icon;

      foreach (IBaseCommand cmd in menu.Commands)
      {
        // Each command maps to a separator, placeholder or toolbar reference keyed by its id; a
        // command of any other kind is skipped.
        if (cmd is Separator)
        {
          AddCommand(new SeparatorRef());
        }
        else if (cmd is Placeholder)
        {
          AddCommand(new PlaceholderRef());
        }
        else if (cmd is BaseCommand)
        {
          AddCommand(new ToolbarCommandRef(cmd.CommandId));
        }
      }
    }

    #region IPopupMenuLayout Members
    public Interface.ButtonMenuStyle ButtonMenu { get; set; }
    public bool AllowCustomize { get; set; }
    #endregion

  }
}
