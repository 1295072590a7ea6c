/*
 * Runs the Customize QAT dialog, which shows one tree of commands from the selected tab and
 * another tree of the current Quick Access Toolbar entries. The constructor creates the view
 * model, makes it the DataContext and binds each routed command to a handler; some of those
 * handlers use can-execute checks on the two selections. Every edit goes through m_vm.QATItems and
 * m_vm.SelectedQATItem. GetQATItems then turns the edited list back into ribbon items for the
 * caller.
 */
namespace Autodesk.Pelvotor.Gui.Roamer
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Input;
  using Autodesk.Pelvotor.Gui.Common.View;
  using Autodesk.Pelvotor.Gui.Roamer.AIRLook;
  using Autodesk.Windows;

  /// <summary>
  /// Interaction logic for CustomizeQAT.xaml
  /// </summary>
  public partial class CustomizeQAT : OKCancelDialog
  {
    /// <summary>
    /// Created in the constructor; every handler reads or changes its QATItems, SelectedQATItem and
    /// SelectedButton.
    /// </summary>
    private readonly CustomizeQATVM m_vm;

    /// <summary>
    /// Commands
    /// </summary>
    public static readonly RoutedCommand AddSelectedCommandToQATCommand = new RoutedCommand("AddSelectedCommandToQATCommand", typeof(CustomizeQAT));
    /// <summary>
    /// The remove, move-up and move-down commands all use QATItemIsSelected, so they are enabled
    /// only while a toolbar entry is selected.
    /// </summary>
    public static readonly RoutedCommand RemoveSelectedQATItemCommand = new RoutedCommand("RemoveSelectedQATItemCommand", typeof(CustomizeQAT));
    public static readonly RoutedCommand MoveSelectedQATItemUpCommand = new RoutedCommand("MoveSelectedQATItemUpCommand", typeof(CustomizeQAT));
    public static readonly RoutedCommand MoveSelectedQATItemDownCommand = new RoutedCommand("MoveSelectedQATItemDownCommand", typeof(CustomizeQAT));
    public static readonly RoutedCommand AddSeparatorCommand = new RoutedCommand("AddSeparatorCommand", typeof(CustomizeQAT));
    public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(CustomizeQAT));

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="qat_items">Items in the QAT</param>
    public CustomizeQAT(RibbonItemCollection qat_items)
    {
      // This must run before the event hookups below, because the named controls
      // u_selected_tab_tree, u_qat_tree and u_tabs are created by InitializeComponent.
      InitializeComponent();

      m_vm = new CustomizeQATVM(qat_items);
      DataContext = m_vm;

      CommandBindings.Add(
        new CommandBinding(
          AddSelectedCommandToQATCommand,
          OnAddSelectedCommandToQAT,
          CommandIsSelected));

      CommandBindings.Add(
        new CommandBinding(RemoveSelectedQATItemCommand,
        RemoveSelectedQATItem,
        QATItemIsSelected));

      CommandBindings.Add(
        new CommandBinding(
          MoveSelectedQATItemUpCommand,
          MoveSelectedQATItemUp,
          QATItemIsSelected));

      CommandBindings.Add(
        new CommandBinding(
          MoveSelectedQATItemDownCommand,
          MoveSelectedQATItemDown,
          QATItemIsSelected));

      // AddSeparator and Refresh are bound with no can-execute handler, so WPF treats them as
      // always enabled.
      CommandBindings.Add(
        new CommandBinding(
          AddSeparatorCommand,
          AddSeparator));

      CommandBindings.Add(
        new CommandBinding(
          RefreshCommand,
          Refresh));

      // The double-tap path skips the CommandIsSelected check, which is why
      // AddSelectedCommandToQAT tests SelectedButton itself.
      u_selected_tab_tree.ItemDoubleTapped += (sender, e) => AddSelectedCommandToQAT();
      // When the user clicks a child inside a split button, the selection is moved to the parent
      // group.
      u_qat_tree.SelectionChanged += (sender, e) => EnforceRootNodeSelected(u_qat_tree, m_vm.QATItems, e);
      u_qat_tree.ItemDoubleTapped += QATItemDoubleClicked;
      // Items[0] requires the tab control to hold at least one tab by the time it loads.
      u_tabs.Loaded += (sender, e) => u_tabs.SelectedItem = u_tabs.Items[0];
    }

    /// <summary>
    /// Get the items from the QAT
    /// </summary>
    /// <returns>The items in the QAT</returns>
    public RibbonItemCollection GetQATItems()
    {
      // Builds a new collection. Buttons and the children of split buttons get their image set to
      // the smallest command icon before the underlying RibbonItem is added. A split button adds
      // only its own Item, and its children are reached through it.
      RibbonItemCollection qat_items = new RibbonItemCollection();
      foreach (QATTreeItem vm in m_vm.QATItems)
      {
        QATButtonVM button = vm as QATButtonVM;
        if (button != null)
        {
          NWRibbonUtil.SetImageToSmallestCommandIcon(button.Item);
          qat_items.Add(button.Item);
        }

        QATSplitButtonVM group = vm as QATSplitButtonVM;
        if (group != null)
        {
          foreach (QATButtonVM child in group.Children)
          {
            NWRibbonUtil.SetImageToSmallestCommandIcon(child.Item);
          }

          qat_items.Add(group.Item);
        }
        else if (vm is QATSeparatorVM)
        {
          // Separators are added as new RibbonSeparator objects, because QATSeparatorVM holds no
          // ribbon item.
          qat_items.Add(new RibbonSeparator());
        }
      }

      return qat_items;
    }

    private void EnforceRootNodeSelected(Syncfusion.UI.Xaml.TreeView.SfTreeView tree, IEnumerable<QATTreeItem> collection, Syncfusion.UI.Xaml.TreeView.ItemSelectionChangedEventArgs e)
    {
      // Selection changes that only remove items are ignored.
      if (e.AddedItems.Count == 0)
      {
        return;
      }

      QATTreeItem vm = e.AddedItems[0] as QATTreeItem;
      // Only items outside the top-level list are redirected, so the selection stays a top-level
      // entry that the move and remove handlers can find with IndexOf.
      if (!collection.Contains(vm))
      {
        foreach (QATSplitButtonVM group in collection.OfType<QATSplitButtonVM>())
        {
          if (group.Children.Contains(vm))
          {
            tree.SelectedItem = group;
          }
        }
      }
    }

    private void Refresh(object sender, ExecutedRoutedEventArgs e)
    {
      // Replaces the whole QATItems collection with view models built from NWQATBar.DefaultItems,
      // which throws away any edits made so far.
      m_vm.BuildQATItems(NWQATBar.DefaultItems);
      e.Handled = true;
    }

    private void QATItemDoubleClicked(object sender, Syncfusion.UI.Xaml.TreeView.ItemDoubleTappedEventArgs e)
    {
      // If the tapped node is a split button child, it is not in QATItems, so Remove finds nothing
      // and the list is unchanged.
      m_vm.QATItems.Remove(e.Node.Content as QATTreeItem);
      e.Handled = true;
    }

    private void AddSeparator(object sender, ExecutedRoutedEventArgs e)
    {
      AddItemToQAT(new QATSeparatorVM());
      e.Handled = true;
    }

    private void MoveSelectedQATItemUp(object sender, ExecutedRoutedEventArgs e)
    {
      // An index of 0 (already first) or -1 (not found) leaves the list as it is.
      int idx = m_vm.QATItems.IndexOf(m_vm.SelectedQATItem);
      if (idx > 0)
      {
        m_vm.QATItems.Move(idx, idx - 1);
      }

      e.Handled = true;
    }

    private void MoveSelectedQATItemDown(object sender, ExecutedRoutedEventArgs e)
    {
      int idx = m_vm.QATItems.IndexOf(m_vm.SelectedQATItem);
      // With 5 items, index 4 is the last one and is not moved; -1 is also excluded.
      if (idx >= 0 && idx < m_vm.QATItems.Count - 1)
      {
        m_vm.QATItems.Move(idx, idx + 1);
      }

      e.Handled = true;
    }

    private void QATItemIsSelected(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = m_vm.SelectedQATItem != null;
      e.Handled = true;
    }

    private void RemoveSelectedQATItem(object sender, ExecutedRoutedEventArgs e)
    {
      // The index is taken before removal so that the neighbour can be selected. With 4 items,
      // removing index 3 leaves 3, so idx drops to 2 and the new last item is selected. Removing
      // index 1 selects the item that moved into slot 1.
      int idx = m_vm.QATItems.IndexOf(m_vm.SelectedQATItem);
      m_vm.QATItems.Remove(m_vm.SelectedQATItem);
      if (idx >= 0 && m_vm.QATItems.Count > 0)
      {
        if (idx >= m_vm.QATItems.Count)
        {
          idx--;
        }

        m_vm.SelectedQATItem = m_vm.QATItems[idx];
      }
      else
      {
        // This branch runs when the list is now empty or the selection was not in the list.
        m_vm.SelectedQATItem = null;
      }

      e.Handled = true;
    }

    private void CommandIsSelected(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = m_vm.SelectedButton != null;
      e.Handled = true;
    }

    private void OnAddSelectedCommandToQAT(object sender, ExecutedRoutedEventArgs e)
    {
      AddSelectedCommandToQAT();
    }

    private void AddSelectedCommandToQAT()
    {
      // SelectedButton is checked here as well because the double-tap handler calls this without
      // the can-execute check.
      if (m_vm.SelectedButton == null)
      {
        return;
      }

      RibbonItem ribbon_item = m_vm.SelectedButton.Item;

      // Don't allow adding a duplicate command.
      HashSet<string> existing_command_ids = m_vm.QATItems
        .OfType<QATCommandVM>()
        .Select(item => item.Item.Id)
        .ToHashSet();
      // The set holds the ids of top-level buttons and of split buttons, so a duplicate of either
      // kind is refused.
      if (existing_command_ids.Contains(ribbon_item.Id))
      {
        NWMessageBox.Show(global::PelvoTor.clr.LcUResource.FindString("RoamerGUI_UIStrings_CustomizeQAT_ItemExists", "This command already exists in the Quick Access Toolbar.***"));
        return;
      }

      // Don't allow adding a command that is already in a split button.
      HashSet<string> existing_split_children_ids = m_vm.QATItems
        .OfType<QATSplitButtonVM>()
        .SelectMany(item => item.Children.Select(child => child.Item.Id))
        .ToHashSet();
      // This check applies only to plain buttons; split buttons are checked against their children
      // below.
      if (m_vm.SelectedButton is QATButtonVM && existing_split_children_ids.Contains(ribbon_item.Id))
      {
        NWMessageBox.Show(global::PelvoTor.clr.LcUResource.FindString("RoamerGUI_UIStrings_CustomizeQAT_ItemExistsAsSplitChild", "This command already exists in the Quick Access Toolbar as a child of a split button.***"));
        return;
      }

      // Don't let adding a split button if any of it's children buttons are already present.
      if (m_vm.SelectedButton is QATSplitButtonVM split_button && split_button.Children.Any(child => existing_command_ids.Contains(child.Item.Id) || existing_split_children_ids.Contains(child.Item.Id)))
      {
        NWMessageBox.Show(global::PelvoTor.clr.LcUResource.FindString("RoamerGUI_UIStrings_CustomizeQAT_ChildExists", "A child of this split button already exists in the Quick Access Toolbar.***"));
        return;
      }

      // The same view model instance from the command tree is inserted; the id checks above keep
      // it from being added twice.
      AddItemToQAT(m_vm.SelectedButton);
    }

    private void AddItemToQAT(QATTreeItem item)
    {
      int idx;

      // Insert the new items after the selected item.
      if (m_vm.SelectedQATItem != null)
      {
        // The new item goes just after the selection. For example, with the selection at index 2
        // of 5, idx becomes 3. A selection not in the list gives IndexOf -1, so idx is 0 and the
        // item goes first.
        idx = m_vm.QATItems.IndexOf(m_vm.SelectedQATItem) + 1;
        idx = System.Math.Min(idx, m_vm.QATItems.Count);
      }
      else
      {
        idx = m_vm.QATItems.Count;
      }

      m_vm.QATItems.Insert(idx, item);
      // Selecting the new item means several adds in a row are placed one after another.
      m_vm.SelectedQATItem = item;
    }
  }
}
