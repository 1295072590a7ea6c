/*
 * Holds the state behind the Customize QAT dialog: Tabs lists the commands that can be added,
 * grouped by ribbon tab, and QATItems is the editable toolbar list. The constructor fills Tabs
 * from the live ribbon tabs plus an application tab built from NWQATBar.DefaultItems, then fills
 * QATItems from the collection passed in. CreateVMFromRibbonItem is the one converter both lists
 * use, and its null results are filtered out by the callers.
 */
namespace Autodesk.Pelvotor.Gui.Roamer
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using Autodesk.Pelvotor.Gui.Roamer.AIRLook;
  using Autodesk.Windows;

  internal class CustomizeQATVM : Common.VM.BaseVM
  {
    private QATTabVM m_selected_tab;
    private ObservableCollection<QATTreeItem> m_qat_items;
    private QATTreeItem m_selected_qat_item;

    public CustomizeQATVM(RibbonItemCollection qat_items) : base("CustomizeQATVM")
    {
      BuildCommandTree(NWRibbonControl.Instance.Tabs);
      BuildQATItems(qat_items);
    }

    public List<QATTabVM> Tabs { get; private set; }

    public QATTabVM SelectedTab
    {
      get => m_selected_tab;

      set
      {
        m_selected_tab = value;
        // It raises SelectedTabButtons rather than SelectedTab, so views bound to the button list
        // refresh when the tab changes.
        OnPropertyChanged("SelectedTabButtons");
      }
    }

    /// <summary>
    /// An auto-property with no change notification; the dialog reads it only when checking or
    /// running the add command.
    /// </summary>
    public QATCommandVM SelectedButton { get; set; }

    public IEnumerable<QATCommandVM> SelectedTabButtons
    {
      get
      {
        // Early out if tab is null or buttons is null.
        if (SelectedTab == null || SelectedTab.Buttons == null)
        {
          // An empty list is returned so bound views get no entries rather than null.
          return new List<QATCommandVM>();
        }

        return SelectedTab.Buttons;
      }
    }

    public ObservableCollection<QATTreeItem> QATItems
    {
      get => m_qat_items;

      // BuildQATItems replaces the collection instead of refilling it, so the change notification
      // is needed for views to pick up the new instance.
      private set
      {
        m_qat_items = value;
        OnPropertyChanged("QATItems");
      }
    }

    public QATTreeItem SelectedQATItem
    {
      get => m_selected_qat_item;

      set
      {
        m_selected_qat_item = value;
        OnPropertyChanged("SelectedQATItem");
      }
    }

    /// <summary>
    /// Returns null for any other item type, and also when the button or split button factory
    /// rejects the item.
    /// </summary>
    internal static QATTreeItem CreateVMFromRibbonItem(RibbonItem item)
    {
      // Resolve split buttons first since they are a subclass of Ribbon buttons.
      if (item is NWRibbonSplitButton split_button)
      {
        return QATSplitButtonVM.CreateIfValid(split_button);
      }

      if (item is RibbonButton button)
      {
        return QATButtonVM.CreateIfValid(button);
      }

      if (item is RibbonSeparator)
      {
        return new QATSeparatorVM();
      }

      return null;
    }

    private void BuildCommandTree(RibbonTabCollection tabs)
    {
      // Since the application tab is not part of the ribbon bar's contextual tabs, we must always create it separately from the other tabs.
      string application_tab_title = global::PelvoTor.clr.LcUResource.FindString("RoamerGUI_UIStrings_CustomizeQAT_ApplicationTab", "Application***");
      List<QATTabVM> all_tabs = new List<QATTabVM>();
      // Once separators and nulls are removed, only command view models remain, so the Cast
      // succeeds; this tab is always placed first.
      all_tabs.Add(new QATTabVM(application_tab_title, NWQATBar.DefaultItems.Select(CreateVMFromRibbonItem).Where(item => item != null && !(item is QATSeparatorVM)).Cast<QATCommandVM>().ToList()));

      Tabs = all_tabs;
      // Contextual and merged contextual tabs are left out, and so is any tab whose items yield no
      // valid command.
      Tabs.AddRange(tabs
        .Where(tab => !tab.IsContextualTab && !tab.IsMergedContextualTab)
        .Select(tab => new QATTabVM(tab))
        .Where(tab => tab.Buttons.Any()));
    }

    public void BuildQATItems(RibbonItemCollection qat_items)
    {
      // Unsupported items are dropped, but separators are kept so the toolbar layout survives.
      QATItems = new ObservableCollection<QATTreeItem>(qat_items.Select(CreateVMFromRibbonItem).Where(item => item != null));
    }
  }
}
