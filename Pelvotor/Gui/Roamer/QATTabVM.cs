/*
 * Provides one tab's worth of addable commands for the Customize QAT dialog. One constructor
 * collects them from a ribbon tab's panels using CustomizeQATVM.CreateVMFromRibbonItem, and the
 * other takes a ready-made title and list.
 */
namespace Autodesk.Pelvotor.Gui.Roamer
{
  using System.Collections.Generic;
  using System.Linq;
  using Autodesk.Pelvotor.Gui.Common.VM;
  using Autodesk.Windows;

  internal class QATTabVM : BaseVM
  {
    public string Text { get; private set; }

    public List<QATCommandVM> Buttons { get; private set; }

    public QATTabVM(RibbonTab tab) : base("QATTabVM")
    {
      Buttons = new List<QATCommandVM>();

      // Row panels are flattened one level into their child items. Separators and unsupported
      // items are discarded in both branches, because only QATCommandVM results are kept.
      foreach (RibbonPanel panel in tab.Panels)
      {
        // Populate from tab
        foreach (RibbonItem item in panel.Source.Items)
        {
          // Populate with the child items of the panel.
          if (item is RibbonRowPanel row_panel)
          {
            Buttons.AddRange(
              row_panel.Items.
              Select(CustomizeQATVM.CreateVMFromRibbonItem).
              Where(vm => vm != null).
              OfType<QATCommandVM>());
          }
          else
          {
            QATTreeItem item_vm = CustomizeQATVM.CreateVMFromRibbonItem(item);
            if (item_vm != null)
            {
              if (item_vm is QATCommandVM vm)
              {
                Buttons.Add(vm);
              }
            }
          }
        }
      }

      Text = tab.Title;
    }

    /// <summary>
    /// The given list is stored as it is, not copied.
    /// </summary>
    public QATTabVM(string text, List<QATCommandVM> buttons) : base("QATTabVM")
    {
      Text = text;
      Buttons = buttons;
    }
  }
}
