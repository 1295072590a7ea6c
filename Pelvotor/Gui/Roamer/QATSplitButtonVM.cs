namespace Autodesk.Pelvotor.Gui.Roamer
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Autodesk.Pelvotor.Gui.Command;
  using Autodesk.Pelvotor.Gui.Interface;
  using Autodesk.Pelvotor.Gui.Roamer.AIRLook;
  using Autodesk.Windows;

  /// <summary>
  /// View model for a split control button in the Customize QAT tree view
  /// </summary>
  public class QATSplitButtonVM : QATCommandVM
  {
    /// <summary>
    /// Get the children of this split button.
    /// </summary>
    public List<QATButtonVM> Children { get; private set; }

    /// <summary>
    /// Creates a new split button, or returns null if no valid children are found.
    /// </summary>
    /// <param name="split_button">The original split button.</param>
    public static QATSplitButtonVM CreateIfValid(NWRibbonSplitButton split_button)
    {
      // Only command items and buttons become children; other item types are ignored.
      List<QATButtonVM> children = split_button.Items
        .Where(item => item is NWRibbonCommandItem || item is NWRibbonButton)
        .Select(QATButtonVM.CreateIfValid)
        .Where(vm => vm != null)
        .ToList();

      // Omit split buttons with no valid children.
      if (!children.Any())
      {
        return null;
      }

      string split_button_text = GetSplitButtonText(split_button, children);

      // Omit split button if unable to retrieve text.
      if (string.IsNullOrWhiteSpace(split_button_text))
      {
        return null;
      }

      // Newlines in ribbon text are flattened so the name fits on one tree row.
      return new QATSplitButtonVM(split_button) { Text = split_button_text.Replace("\n", " "), Children = children };
    }

    private static string GetSplitButtonText(NWRibbonSplitButton split_button, List<QATButtonVM> children)
    {
      // Get the shared text of the children buttons.
      if (children.Select(child => child.Item.TextOverride).Distinct().Count() == 1 && !string.IsNullOrWhiteSpace(children[0].Item.TextOverride))
      {
        return children[0].Item.TextOverride;
      }

      // Next: try to retrieve the title of the split button's tooltip.
      if (split_button.ToolTip == null)
      {
        IBaseCommand command = CommandManager.FindCommand(split_button.Id);
        NWRibbonUtil.InitializeTooltip(split_button, command);
        if (split_button.ToolTip is RibbonToolTip tooltip && !string.IsNullOrWhiteSpace(tooltip.Title))
        {
          return tooltip.Title;
        }
      }

      // Next: try to return the text of the split button.
      if (!string.IsNullOrWhiteSpace(split_button.Text))
      {
        return split_button.Text;
      }

      // Finally, return the first child's text.
      return children[0].Text;
    }

    /// <summary>
    /// This type string differs from the class name.
    /// </summary>
    private QATSplitButtonVM(NWRibbonSplitButton split_button) : base("QATGroupVM", split_button)
    {
    }
  }
}
