using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Windows;
using Autodesk.Pelvotor.Gui.Roamer.Helper;
using System.Windows.Media.Imaging;
using Autodesk.Pelvotor.Gui.Interface;
using CommandManager = Autodesk.Pelvotor.Gui.Command.CommandManager;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    /// <summary>
    /// Provides a custom ribbon control that uses a TreeComboControl
    /// </summary>
    [ContentProperty("Items")]
    public class NWRibbonTreeCombo : RibbonItem, IIdleUpdate
    {
        /// <summary>
        /// Constructor for the NWRibbonTreeCombo custom ribbon control.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1806")]
        public NWRibbonTreeCombo()
        {
            SelectionBoxItemTemplate =
                (DataTemplate)Application.Current.Resources["AIRLook_TreeComboSelectionBoxItemTemplate"];

            m_items = new ObservableCollection<NWRibbonTreeComboItem>();
            MenuItems = new ObservableCollection<NWRibbonMenuItem>();

            Initialized += NWRibbonTreeCombo_Initialized;
        }

        #region Command methods

        /// <summary>
        /// Execute the command.
        /// </summary>
        public void ExecuteCommand()
        {
            // The command is looked up lazily by Id and cached. If no ITreeComboCommand is
            // registered under that Id, nothing runs.
            if (m_tree_combo_command == null)
            {
                m_tree_combo_command =
                    CommandManager.FindCommand(Id) as ITreeComboCommand;
            }
            if (m_tree_combo_command != null)
            {
                // Pass the ribbon item that is requesting the command event
                // as the user data in the argument structure,
                // and pass the kActionExecutionTreeCombo action.
                m_tree_combo_command.Execute (
                    this,
                    SelectedItem.TreeIterator,
                    Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.kActionExecutionTreeCombo);
            }
        }

        #endregion

        #region IIdleUpdate Members

        /// <summary>
        /// Perform Idle update processing.
        /// </summary>
        public void IdleUpdate()
        {
            CanExecute();
        }

        #endregion //IIdleUpdate Members

        #region NWRibbonTreeCombo Interal Methods

        /// <summary>
        /// Expands the tree branch to the specified tree iterator.
        /// </summary>
        /// <param name="iter">The tree iterator</param>
        /// <returns>The RibbonTreeItem for the tree iterator.</returns>
        private NWRibbonTreeComboItem ExpandTreeItem(ITreeIterator iter)
        {
            return GetTreeItem(iter, true);
        }

        /// <summary>
        /// Gets the ribbon tree combo item with the specified tree iterator.
        /// </summary>
        /// <param name="treeIterator">The iterator.</param>
        /// <returns>The existing item, or a newly created one if it is not in the tree.</returns>
        private NWRibbonTreeComboItem GetTreeItem(ITreeIterator treeIterator)
        {
            NWRibbonTreeComboItem item = GetTreeItem(treeIterator, false);
            if (item == null)
            {
                // The created item is not added to Items. It only serves as the
                // InternalSelectedItem, so the closed combo can show the current entry before its
                // branch is loaded.
                item = NWRibbonTreeComboItem.CreateTreeComboItem(treeIterator);
            }
            return item;
        }

        private NWRibbonTreeComboItem GetTreeItem(ITreeIterator iter, bool expandTree)
        {
            // An empty tree yields null. The one-argument GetTreeItem then builds a detached item,
            // and ExpandSelectedItem leaves the selection alone.
            if (Items == null || Items.Count == 0)
            {
                return null;
            }

            ObservableCollection<NWRibbonTreeComboItem> currentItems = Items;
            NWRibbonTreeComboItem item = null;
            // Walks the iterator's path one level at a time. For a path [3, 7, 2], it finds the
            // top-level item whose own path ends in 3, then that item's child ending in 7, then
            // the grandchild ending in 2. If no item at a level matches, currentItems stays the
            // same, so the next id is searched at that same level.
            for (int pathIndex = 0; pathIndex < iter.ItemPath.Count; ++pathIndex)
            {
                int pathId = iter.ItemPath[pathIndex];
                foreach (NWRibbonTreeComboItem ribbonItem in currentItems)
                {
                    int itemPathCount = ribbonItem.TreeIterator.ItemPath.Count;
                    // Items are matched on the last element of their own path, which identifies
                    // them among their siblings. Items with an empty path, such as the placeholder
                    // child, never match.
                    if (itemPathCount > 0 && ribbonItem.TreeIterator.ItemPath[itemPathCount - 1] == pathId)
                    {
                        if (pathIndex == iter.ItemPath.Count - 1)
                        {
                            // This is the item that we are looking for!
                            item = ribbonItem;
                        }
                        else
                        {
                            // if expandTree, we are looking for the tree item at the specified
                            // path. We need to ensure the tree path leading to it is expanded. 
                            if (expandTree == true)
                            {
                                // Setting IsExpanded to true loads the children through
                                // LoadCacheItems. This means the ChildrenLoaded check below passes
                                // and the walk can go deeper. Without expandTree, unloaded
                                // branches end the search.
                                ribbonItem.IsExpanded = true;
                            }
                        }
                        // The children are not loaded yet, so nothing below this level can be
                        // found. The result is non-null only if this item was the target.
                        if (ribbonItem.ChildrenLoaded == false)
                        {
                            return item;
                        }
                        currentItems = ribbonItem.Items;
                        break;
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Rebuilds the tree ribbon items.
        /// </summary>
        private void RebuildTreeItems()
        {
            // Gives the top level fresh items for the current command tree. Deeper levels load
            // later, when each branch is expanded.
            Items.Clear();
            ITreeIterator captionIter = m_tree_combo_command.TreeIterator;
            if (captionIter != null)
            {
                foreach (ITreeIterator curIter in captionIter.GetChildren())
                {
                    NWRibbonTreeComboItem item =
                        NWRibbonTreeComboItem.CreateTreeComboItem(curIter);
                    Items.Add(item);
                }
            }
        }

        #endregion // NWRibbonTreeCombo Interal Methods

        /// <summary>
        /// Handles the SelectionChanged event of the TreeComboControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedPropertyChangedEventArgs {System.Object}"/> instance containing the event data.</param>
        private void SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            OnSelectedItemChanged(e);
        }

        private void TreeItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = sender as TreeViewItem;
            if (item != null)
            {
                NWRibbonTreeComboItem newItem = item.DataContext as NWRibbonTreeComboItem;
                
                if (newItem != null && newItem.CanSelect)
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                    }
                }
                else
                {
                    // Marking the press handled on an unselectable entry, or on one with no item,
                    // keeps the TreeView from selecting it.
                    e.Handled = true;
                }
            }
        }

        private void TreeItemMouseUp(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = sender as TreeViewItem;
            if (item != null)
            {
                NWRibbonTreeComboItem newItem = item.DataContext as NWRibbonTreeComboItem;

                if (newItem != null && newItem.CanSelect)
                {
                    // The popup closes only on release over a selectable entry, so clicking a
                    // group header leaves the drop-down open.
                    m_tree_combo_control.IsDropDownOpen = false;
                }
            }
        }

        private void PopupOpened(object sender, EventArgs e)
        {
            // The tree is rebuilt only when a configuration change flagged it. Rebuilding on every
            // open would collapse the branches the user had expanded.
            if (m_rebuild_tree == true)
            {
                RebuildTreeItems();
                m_rebuild_tree = false;
            }

            // This runs after any rebuild, so the selection is located among the new items.
            ExpandSelectedItem();
        }

        /// <summary>
        /// Expands the treeview to the currently selected item.
        /// </summary>
        private void ExpandSelectedItem()
        {
            // NOTE: we are using the InternalSelectedItem to get the iterator
            // for the selected item, cause SelectedItem may not be accurate.
            // The assumption is, the expander dropdown is being opened for the 
            // first time before the user makes any selection. Therefore, we cannot
            // rely on SelectedItem binding feature to set the value of the new
            // internal selected item
            if (TreeComboControl != null)
            {
                NWRibbonTreeComboItem selectedItem =
                    TreeComboControl.InternalSelectedItem as NWRibbonTreeComboItem;
                if (selectedItem != null)
                {
                    // This expands the path to the item so the tree shows it. The item found
                    // replaces the detached one that CanExecute may have created.
                    NWRibbonTreeComboItem selItem = ExpandTreeItem(selectedItem.TreeIterator);
                    if (selItem != null)
                    {
                        selItem.IsSelected = true;
                        TreeComboControl.InternalSelectedItem = selItem;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is synchronized with current item.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is synchronized with current item; otherwise, <c>false</c>.
        /// </value>
        public bool IsSynchronizedWithCurrentItem
        {
            get { return m_is_synchronized_with_current_item; }
            set
            {
                if (m_is_synchronized_with_current_item != value)
                {
                    m_is_synchronized_with_current_item = value;
                    NotifyPropertyChanged("IsSynchronizedWithCurrentItem");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the command's display text is shown when the combo is closed.
        /// </summary>
        public bool UseCommandDisplayTextWhenClosed
        {
            get { return m_use_command_displayText_when_closed; }
            set
            {
                if (m_use_command_displayText_when_closed != value)
                {
                    m_use_command_displayText_when_closed = value;
                    NotifyPropertyChanged("UseCommandDisplayTextWhenClosed");
                }
            }
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        public ObservableCollection<NWRibbonTreeComboItem> Items { get { return m_items; } }

        /// <summary>
        /// Gets or sets the menu items.
        /// </summary>
        /// <value>The menu items.</value>
        public ObservableCollection<NWRibbonMenuItem> MenuItems { get; set; }

        /// <summary>
        /// Gets or sets the template used to render the selection box item.
        /// </summary>
        /// <value>The selection box item template.</value>
        public DataTemplate SelectionBoxItemTemplate
        {
            get { return mSelectionBoxItemTemplate; }
            set
            {
                if (mSelectionBoxItemTemplate != value)
                {
                    mSelectionBoxItemTemplate = value;
                    NotifyPropertyChanged("SelectionBoxItemTemplate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the text displayed when the combo is closed.
        /// </summary>
        /// <value>The display text.</value>
        public string DisplayText
        {
            get { return mDisplayText; }
            set
            {
                if (mDisplayText != value)
                {
                    mDisplayText = value;
                    NotifyPropertyChanged("DisplayText");
                }
            }
        }

        /// <summary>
        /// Gets the selected tree combo item.
        /// </summary>
        /// <value>The selected tree combo item.</value>
        public NWRibbonTreeComboItem SelectedItem
        {
            get
            {
                if (m_tree_combo_control != null)
                {
                    return m_tree_combo_control.SelectedItem as NWRibbonTreeComboItem;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the tree combo control hosting this ribbon item.
        /// </summary>
        /// <value>The tree combo control.</value>
        internal NWTreeComboControl TreeComboControl
        {
            get { return m_tree_combo_control; }
            set
            {
                if (m_tree_combo_control != value)
                {
                    // The handlers are detached from the old control so its events no longer reach
                    // this item. Attaching again without this would run each handler twice.
                    if (m_tree_combo_control != null)
                    {
                        m_tree_combo_control.TreeItemMouseDown -= TreeItemMouseDown;
                        m_tree_combo_control.TreeItemMouseUp -= TreeItemMouseUp;
                        m_tree_combo_control.SelectedItemChanged -= SelectedItemChanged;
                        m_tree_combo_control.PopupOpened -= PopupOpened;
                    }
                    m_tree_combo_control = value;
                    if (m_tree_combo_control != null)
                    {
                        m_tree_combo_control.TreeItemMouseDown += TreeItemMouseDown;
                        m_tree_combo_control.TreeItemMouseUp += TreeItemMouseUp;
                        m_tree_combo_control.SelectedItemChanged += SelectedItemChanged;
                        m_tree_combo_control.PopupOpened += PopupOpened;
                    }
                }
            }
        }

        /// <summary>
        /// The event handler for the NWRibbonTreeCombo item initialized event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void NWRibbonTreeCombo_Initialized(object sender, System.EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }

        #region NWRibbonTreeCombo private methods

        #region Synchronization Methods

        /// <summary>
        /// Called when the selected tree item changes; executes the command for a selectable item.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            NWRibbonTreeComboItem item = e.NewValue as NWRibbonTreeComboItem;
            // An item that is already the InternalSelectedItem is ignored. This stops the command
            // from running again when CanExecute or ExpandSelectedItem marks the synced item as
            // selected.
            if ((item != null) && (item != TreeComboControl.InternalSelectedItem))
            {
                // An unselectable entry is refused. The previous item is reselected, or, if there
                // was none, the new item is deselected. The command is not executed.
                if (!item.CanSelect)
                {
                    NWRibbonTreeComboItem oldItem = (e.OldValue as NWRibbonTreeComboItem);
                    if (oldItem != null)
                    {
                        oldItem.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                    return;
                }

                // Set the new selected item to be the InternalSelectedItem 
                // and retain its Selection box rendering appearance. This 
                // also prevent infinite loop from setting the SelectedItem 
                // back and forth.
                TreeComboControl.InternalSelectedItem = item;
                // While this flag is set, CanExecute returns early. Idle updates during Execute
                // then cannot overwrite the selection the user just made.
                m_command_executing = true;

                ExecuteCommand();

                m_command_executing = false;
            }
        }

        /// <summary>
        /// Determines if the command can execute, and updates its state.
        /// </summary>
        private void CanExecute()
        {
            // Get the tree combo control
            // NOTE: this can be null if the control hasn't been initialized.
            if(TreeComboControl == null)
            {
                return;
            }

            // Don't update state if we're in the middle of executing a command.
            // This is due to a special synchronization issue with being able to select
            // a tree item marked as unselectable
            if(m_command_executing == true)
            {
                return;
            }

            if (m_tree_combo_command == null)
            {
                m_tree_combo_command = CommandManager.FindCommand(Id) as ITreeComboCommand;
            }
            if (m_tree_combo_command != null)
            {
                int configId;
                ITreeIterator treeIter;
                bool canExecuteTreeCombo =
                    m_tree_combo_command.CanExecute(this, out treeIter, out configId);
                
                // A new configuration id makes the cached tree stale. The items are dropped now
                // but rebuilt only when the popup next opens.
                if (configId != m_config_Id)
                {
                    // Invalidate the tree combo items.
                    Items.Clear();
                    m_rebuild_tree = true;
                    m_config_Id = configId;
                }

                // Synchronize with the Ribbon.
                if (treeIter != null && treeIter.CanSelect)
                {
                    NWRibbonTreeComboItem currItem = TreeComboControl.InternalSelectedItem as NWRibbonTreeComboItem;
                    // The selection is resynced when there is none, or when the path or the name
                    // differs from the command's entry. Both path and name are compared, so an
                    // entry that is renamed at the same path is still picked up.
                    if (null == currItem || 
                        (false == CompareIntegerListByValue(currItem.TreeIterator.ItemPath, treeIter.ItemPath) ||
                        currItem.TreeIterator.Name != treeIter.Name))
                    {
                        NWRibbonTreeComboItem selItem = GetTreeItem(treeIter);
                        if (selItem != null)
                        {
                            selItem.IsSelected = true;
                            TreeComboControl.InternalSelectedItem = selItem;
                        }
                    }
                }
                else
                {
                    // The command reports no selectable current entry, so any shown selection is
                    // cleared.
                    if(TreeComboControl.InternalSelectedItem != null)
                    {
                        NWRibbonTreeComboItem selItem = TreeComboControl.SelectedItem as NWRibbonTreeComboItem;
                        if(selItem != null)
                        {
                            selItem.IsSelected = false;
                        }
                        TreeComboControl.InternalSelectedItem = null;
                    }
                }

                // Update the Enabled state.
                IsEnabled = canExecuteTreeCombo;

                // Determine the text that will be displayed when the combo box is closed.
                string textWhenClosed = !String.IsNullOrEmpty(((IBaseCommand)m_tree_combo_command).DisplayText) ?
                    ((IBaseCommand)m_tree_combo_command).DisplayText : NWRibbonUtil.GetItemDefaultText(this);
                textWhenClosed = CommandManager.RemoveAccelerator(textWhenClosed);

                if (UseCommandDisplayTextWhenClosed)
                {
                    DisplayText = textWhenClosed;
                }

                // Update the text whether it's synchronised with current item.
                if (!IsSynchronizedWithCurrentItem && UseCommandDisplayTextWhenClosed)
                {
                    // Append new text.
                    base.Text = textWhenClosed;
                }
            }
            else
            {
                // Without a matching command, the control stays disabled.
                IsEnabled = false;
            }
        }
        #endregion //Synchronization Methods

        /// <summary>
        /// Check to see if two integer list contains equal integer values.
        /// </summary>
        /// <param name="a">The first integer list</param>
        /// <param name="b">The second integer list</param>
        /// <returns><c>true</c> if both lists hold the same values in the same order.</returns>
        private bool CompareIntegerListByValue(List<int> a, List<int> b)
        {
            // Null check
            if (a == null || b == null)
            {
                // A null list never equals anything, including another null.
                return false;
            }

            // Compare Count
            if (a.Count != b.Count)
            {
                return false;
            }

            // Compare each object
            for (int itemIter = 0; itemIter < a.Count; ++itemIter)
            {
                if (a[itemIter] != b[itemIter])
                {
                    return false;
                }
            }

            // Everything is equal
            return true;
        }
        #endregion //NWRibbonTreeCombo private methods

        private ObservableCollection<NWRibbonTreeComboItem> m_items;
        private ITreeComboCommand m_tree_combo_command;
        private NWTreeComboControl m_tree_combo_control;
        private int m_config_Id;
        private bool m_is_synchronized_with_current_item;
        private bool m_use_command_displayText_when_closed;
        private bool m_rebuild_tree;
        private bool m_command_executing;
        private DataTemplate mSelectionBoxItemTemplate;
        private string mDisplayText;
    }

    /// <summary>
    /// A ribbon item shown in the tree of a NWRibbonTreeCombo.
    /// </summary>
    [ContentProperty("Items")]
    public class NWRibbonTreeComboItem : RibbonItem
    {
        private bool m_is_selected = false;
        private bool m_is_expanded;
        private NWRibbonTreeComboItem m_parent = null;
        private ObservableCollection<NWRibbonTreeComboItem> m_items;

        /// <summary>
        /// Construct a ribbon tree combo item.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1806")]
        public NWRibbonTreeComboItem()
        {
            IsExpanded = false;
            m_items = new ObservableCollection<NWRibbonTreeComboItem>();
            m_items.CollectionChanged += new NotifyCollectionChangedEventHandler (Items_CollectionChanged);
        }

        /// <summary>
        /// Construct a new ribbon tree combo item.
        /// </summary>
        /// <param name="iter">The tree iterator for the item.</param>
        protected NWRibbonTreeComboItem(ITreeIterator iter) : this()
        {
            TreeIterator = iter;

            if (TreeIterator != null)
            {
                // The item description is the coded UI element name.
                Text = TreeIterator.Name;

                // Copy in the name. This allows us to show
                // the caption in a menu.
                Name = Text;

                // The icon path
                if (TreeIterator.HasIcon)
                {
                    WPFSavedItemTreeIterator myIter = TreeIterator as WPFSavedItemTreeIterator;
                    if (myIter != null)
                    {
                        Image = myIter.ImageSource;
                    }
                    else if (s_images.ContainsKey(TreeIterator.Icon))
                    {
                        Image = s_images[TreeIterator.Icon];
                    }
                    else
                    {
                        // The Uri constructor needs an absolute path here. A relative icon string
                        // throws.
                        Image = new BitmapImage(new Uri(TreeIterator.Icon));
                        s_images.Add(TreeIterator.Icon, Image);
                    }
                }

                if (TreeIterator.HasChildren)
                {
                    // A single empty placeholder child makes the TreeView draw an expander.
                    // LoadCacheItems clears it when the branch first expands.
                    Items.Add(new NWRibbonTreeComboItem());
                }
            }
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        public ObservableCollection<NWRibbonTreeComboItem> Items { get { return m_items; } }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1044"),
        SuppressMessage("Microsoft.Design", "CA1059")]
        public bool IsSelected
        {
            get { return m_is_selected; }
            set
            {
                if (m_is_selected != value)
                {
                    m_is_selected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1044"),
        SuppressMessage("Microsoft.Design", "CA1059")]
        public bool IsExpanded
        {
            get { return m_is_expanded; }
            set
            {
                if (m_is_expanded != value)
                {
                    m_is_expanded = value;
                    NotifyPropertyChanged("IsExpanded");
                    if (m_is_expanded == true)
                    {
                        LoadCacheItems();
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be selected.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can be selected; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1044"),
        SuppressMessage("Microsoft.Design", "CA1059")]
        public bool CanSelect
        {
            // An item without an iterator, such as the placeholder, counts as selectable.
            get { return TreeIterator == null ? true : TreeIterator.CanSelect; }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        [SuppressMessage("Microsoft.Design", "CA1044"),
        SuppressMessage("Microsoft.Design", "CA1059")]
        public NWRibbonTreeComboItem Parent { get { return m_parent; } private set { m_parent = value; } }

        #region NWRibbonTreeComboItem Internal Methods

        /// <summary>
        /// Construct a new ribbon tree combo item.
        /// </summary>
        /// <param name="iter">The tree iterator for the item.</param>
        /// <returns>The new item.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822")]
        [SuppressMessage("Microsoft.Security", "CA2106")]
        internal static NWRibbonTreeComboItem CreateTreeComboItem(ITreeIterator iter)
        {
            return new NWRibbonTreeComboItem(iter);
        }

        #endregion // NWRibbonTreeComboCombo Internal Methods
        
        /// <summary>
        /// Handles the CollectionChanged event of the Items control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs {NWRibbonTreeComboItem}"/> instance containing the event data.</param>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (NWRibbonTreeComboItem item in e.NewItems)
                    {
                        item.Parent = this;
                    }
                    break;
                // Clear raises Reset, which is not handled here. Children removed by Clear keep
                // their Parent.
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    foreach (NWRibbonTreeComboItem item in e.OldItems)
                    {
                        item.Parent = null;
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets a string that represents this instance.
        /// </summary>
        /// <returns>A String that represents this instance.</returns>
        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Gets or sets the tree iterator associated with this item.
        /// </summary>
        /// <value>The tree iter.</value>
        internal ITreeIterator TreeIterator
        {
            get { return m_tree_iterator; }
            set
            {
                if (m_tree_iterator != value)
                {
                    m_tree_iterator = value;
                    // A different iterator means the cached children belong to another node, so
                    // they must be loaded again.
                    m_children_loaded = false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [children loaded].
        /// </summary>
        /// <value><c>true</c> if [children loaded]; otherwise, <c>false</c>.</value>
        internal bool ChildrenLoaded { get { return m_children_loaded; } }

        /// <summary>
        /// Loads the cache items.
        /// </summary>
        private void LoadCacheItems()
        {
            if (TreeIterator != null && !m_children_loaded)
            {
                // This removes the placeholder child before the real children are added.
                Items.Clear();
                // populate the contents of the iter
                foreach (ITreeIterator curIter in TreeIterator.GetChildren())
                {
                    NWRibbonTreeComboItem item = CreateTreeComboItem(curIter);
                    Items.Add(item);
                    item.Parent = this;
                }
                // Set after loading, so children load only once per iterator unless TreeIterator
                // changes.
                m_children_loaded = true;
            }
        }

        /// <summary>
        /// Reverse image lookup.  It is seems most efficient to cache Images On the RibbonObject
        /// when created to be used for each Component.
        /// </summary>
        private static Dictionary<string, ImageSource> s_images = new Dictionary<string, ImageSource>();
        private ITreeIterator m_tree_iterator;
        private bool m_children_loaded;
    }
}
