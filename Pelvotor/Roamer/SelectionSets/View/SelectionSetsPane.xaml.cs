/*
 * Code-behind for a tree pane of selection sets. It keeps the tree's multi-selection and the view
 * model's SelectedItems in step in both directions, using a shared flag so a copy made in one
 * direction is not echoed back. The drag and drop delegates are published as resources and the
 * view model is attached on DataContextChanged. While something is dragged over the tree, the hit
 * test scrolls near the edges and expands a hovered folder after a timer. For a material drop it
 * also snapshots the selection, selects the set under the cursor, and restores the snapshot if the
 * drag leaves. A nested adorner draws the drop indicator from the same hit-test helpers.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.UI.SelectionSets;
using Autodesk.Pelvotor.Roamer.Util;
using Microsoft.Practices.Prism.Commands;
using Syncfusion.Windows.Tools.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Autodesk.Pelvotor.Roamer.SelectionSets.View
{

    public partial class SelectionSetsPane : UserControl
    {

        public SelectionSetsPane()
        {

            // These delegates are added before InitializeComponent, so markup that looks up these
            // keys while it loads can already find them.
            Resources.Add("TreeDropHitTest", new Gui.Common.View.DropTarget.HitTestDelegate(TreeDropHitTest));
            Resources.Add("ProvideTreeAdorner", new Gui.Common.View.DropTarget.DropAdornerDelegate(ProvideTreeAdorner));
            Resources.Add("TreeDragHitTest", new Gui.Common.View.DragSource.HitTestDelegate(TreeDragHitTest));
            Resources.Add("TreeDragLeave", new Gui.Common.View.DropTarget.DragLeaveDelegate(TreeDragLeave));
            Resources.Add("TreeDrop", new DelegateCommand<DropParameters>(TreeDrop));

            InitializeComponent();
            m_block_selection = new List<SavedItemRep<SetsItemVM>>();

            DataContextChanged +=
              (s, e) =>
              {
                  // The previous view model is unsubscribed first, so a replaced DataContext no
                  // longer drives this pane. A DataContext of another type leaves m_vm null and
                  // nothing subscribed.
                  if (m_vm is not null)
                  {
                      m_vm.EnsureVisible -= DoMakeVisible;
                      m_vm.RenameRequested -= DoRename;
                      m_vm.SelectedItems.CollectionChanged -= VM_SelectedItems_CollectionChanged;
                  }
                  m_vm = DataContext as SelectionSetsPaneVM;
                  if (m_vm is not null)
                  {
                      m_vm.EnsureVisible += DoMakeVisible;
                      m_vm.RenameRequested += DoRename;
                      m_vm.SelectedItems.CollectionChanged += VM_SelectedItems_CollectionChanged;
                  }
              };

            // Tree-side selection changes flow to the view model. Collapse events feed
            // m_block_selection, which the same handler consults.
            m_tree.SelectedItems.CollectionChanged += UI_SelectedItems_CollectionChanged;
            m_tree.Collapsed += TreeNode_Collapsed;

            m_timer = new DispatcherTimer(DispatcherPriority.Input, Dispatcher);
            // The hover delay before a folder expands during a drag is the system menu delay in
            // milliseconds. For example, a reported 400 gives a 400 ms timer.
            m_timer.Interval = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(SystemParameters.MenuShowDelay));
            m_timer.Tick += (s, args) => AbortOnException.CallAction(OnDropHoverTick, s, args);

            m_tree_adorner = new MyDropAdorner(m_tree);
            m_tree.LayoutUpdated += Tree_LayoutUpdated;

            // Handled is set so the CanExecute query stops routing here. SearchNext is enabled
            // only while the filter text is non-empty.
            CommandBindings.Add(new CommandBinding(SearchBox.SearchNext,
                (_s, _e) => m_vm.SearchNext(true),
                (_s, e) => { e.CanExecute = !string.IsNullOrEmpty(m_vm.SearchFilter); e.Handled = true; }));
        }

        /// <summary>
        /// A rename shows the item (its path is expanded root first) and puts it into edit mode.
        /// </summary>
        private void DoRename(object sender, SavedItemRenameEventArgs<SetsItemVM> e)
        {
            DoMakeVisible(sender, new SavedItemEnsureVisibleEventArgs<SetsItemVM>(e.PathToDataToSelect));
            // The last path element is the item itself. An empty path, or a path whose containers
            // were not all realized by DoMakeVisible, leaves tree_item null and no edit mode
            // starts.
            var tree_item = e.PathToDataToSelect.Any() ? m_tree.GetContainerFromItem(e.PathToDataToSelect.Last()) : null;
            if (tree_item is not null)
            {
                tree_item.IsInEditMode = true;
            }
        }

        private void CollapseAll(object sender, RoutedEventArgs e)
        {
            m_vm.CollapseAll();
        }

        #region VM Selection syncing

        /// <summary>
        /// View model to tree. Any change in the view model collection rebuilds the whole tree
        /// selection instead of applying the single change.
        /// </summary>
        private void VM_SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            if (m_doing_collection_copy)
            {
                return;
            }

            try
            {
                // The flag is raised inside try so the finally always lowers it, even if the sync
                // throws. While it is up, the tree notifications caused by the rebuild return
                // early in UI_SelectedItems_CollectionChanged.
                m_doing_collection_copy = true;

                var selected_items = m_vm.SelectedItems;
                SyncTreeViewSelectionFromPane(selected_items);
            }
            finally
            {
                m_doing_collection_copy = false;
            }
        }

        /// <summary>
        /// Tree to view model, applied per change rather than by rebuilding. Actions other than
        /// Add, Remove and Reset, such as Replace or Move, change nothing.
        /// </summary>
        private void UI_SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            if (m_doing_collection_copy)
            {
                return;
            }

            try
            {
                m_doing_collection_copy = true;

                var tree_collection = m_tree.SelectedItems;
                var vm_collection = m_vm.SelectedItems;
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var new_item in e.NewItems.Cast<SavedItemRep<SetsItemVM>>())
                        {
                            // An item recorded by TreeNode_Collapsed is not copied to the view
                            // model. Its tree selection is undone through BeginInvoke, so the
                            // deselect runs after this notification has finished rather than
                            // inside it.
                            if (m_block_selection.Contains(new_item))
                            {
                                var tree_item = m_tree.GetContainerFromItem(new_item);
                                if (tree_item is not null)
                                {
                                    Dispatcher.BeginInvoke(new Action(() => { tree_item.IsSelected = false; }));
                                }
                            }
                            else
                            {
                                vm_collection.Add(new_item);
                            }
                        }
                        // The block list is emptied after every Add batch, so a recorded item is
                        // blocked only for the next Add, whether or not that batch contained it.
                        m_block_selection.Clear();
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        foreach (var old_item in e.OldItems.Cast<SavedItemRep<SetsItemVM>>())
                        {
                            vm_collection.Remove(old_item);
                        }
                        break;

                    case NotifyCollectionChangedAction.Reset:
                        // ObservableCollection.Clear raises a Reset even on an empty collection.
                        // The Any check keeps an empty view model list from notifying its
                        // listeners needlessly.
                        if (vm_collection.Any())
                        {
                            vm_collection.Clear();
                        }
                        break;
                }
            }
            finally
            {
                m_doing_collection_copy = false;
            }
        }

        /// <summary>
        /// The tree selection is rebuilt to mirror selected_items exactly: the multi-selection is
        /// cleared, the single SelectedItem is unmarked, and then each view model item is added in
        /// order. Callers run it with m_doing_collection_copy raised.
        /// </summary>
        private void SyncTreeViewSelectionFromPane(ObservableCollection<object> selected_items)
        {

            var s = m_tree.SelectedItems;

            if (s.Any())
            {
                s.Clear();
            }

            // The container of the tree's single SelectedItem is unmarked as well, so no item
            // outside the view model list stays highlighted.
            if (m_tree.SelectedItem is not null)
            {
                var c = m_tree.GetContainerFromItem(m_tree.SelectedItem);
                if (c is not null)
                {
                    c.IsSelected = false;
                }
            }

            foreach (var item in selected_items)
            {
                s.Add(item);
            }
        }

        /// <summary>
        /// A node that collapses while not selected is remembered. If the tree then adds it to its
        /// selection, the Add branch of UI_SelectedItems_CollectionChanged reverts that instead of
        /// passing it on. Only TreeViewItemAdv sources whose data is a SavedItemRep are recorded.
        /// </summary>
        private void TreeNode_Collapsed(object sender, ExpandedCollapsedEventArgs e)
        {
            if (e.OriginalSource is TreeViewItemAdv item)
            {
                if (!item.IsSelected)
                {
                    if (item.DataContext is SavedItemRep<SetsItemVM> data)
                    {
                        m_block_selection.Add(data);
                    }
                }
            }
        }

        /// <summary>
        /// This runs after every layout pass. When the content has become shorter than the viewport
        /// but is still scrolled, scrolling to the bottom removes the gap left at the top. For
        /// example, with extent 300, viewport 500 and offset 50, it scrolls.
        /// </summary>
        private void Tree_LayoutUpdated(object sender, EventArgs e)
        {
            if (m_tree.ScrollHost.ExtentHeight < m_tree.ScrollHost.ViewportHeight && m_tree.ScrollHost.VerticalOffset > 0)
            {
                m_tree.ScrollHost.ScrollToBottom();
            }
        }

        /// <summary>
        /// The path is walked root first. Each container is brought into view and expanded, then
        /// UpdateLayout creates its children's containers so the next GetContainerFromItem can find
        /// them. The walk stops quietly at the first item without a container.
        /// </summary>
        private void DoMakeVisible(object sender, SavedItemEnsureVisibleEventArgs<SetsItemVM> e)
        {
            foreach (var item in e.PathToDataToSelect)
            {
                var tree_item = m_tree.GetContainerFromItem(item);
                if (tree_item is null)
                {
                    return;
                }

                m_tree.BringIntoView(tree_item);
                tree_item.IsExpanded = true;
                m_tree.UpdateLayout();
            }
        }

        #endregion

        #region VM Selection syncing

        /// <summary>
        /// A right press on an item takes the view model's DisableUpdatingCurrentSelection lock,
        /// only if it is not already held, and subscribes a one-shot handler that releases it after
        /// the selection change the click causes. Any other button press releases the lock and
        /// drops that handler.
        /// </summary>
        private void TreePreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var tree = (TreeViewAdv)sender;
            var pane_vm = (SelectionSetsPaneVM)tree.DataContext;

            if (e.ChangedButton == MouseButton.Right && e.ButtonState == MouseButtonState.Pressed)
            {
                var item = DependencyOperations.FindParent<TreeViewItemAdv>((DependencyObject)e.OriginalSource);
                if (item is not null)
                {
                    if (!pane_vm.DisableUpdatingCurrentSelection.IsLocked) pane_vm.DisableUpdatingCurrentSelection.AcquireLock();
                    tree.SelectionChanged += RestoreSelectedItemsChangedCommand;
                }
            }
            else
            {
                pane_vm.DisableUpdatingCurrentSelection.ReleaseLock();
                tree.SelectionChanged -= RestoreSelectedItemsChangedCommand;
            }
        }

        /// <summary>
        /// The handler removes itself, so it acts on one selection change only. The lock release is
        /// queued on the dispatcher and therefore happens after the current selection handling has
        /// run.
        /// </summary>
        private void RestoreSelectedItemsChangedCommand(object sender, SelectionChangedEventArgs e)
        {

            // This is necessary to wait for the pane to be updated
            var tree = (TreeViewAdv)sender;
            var pane_vm = (SelectionSetsPaneVM)tree.DataContext;
            tree.Dispatcher.BeginInvoke(new Action(() =>
            {
                pane_vm.DisableUpdatingCurrentSelection.ReleaseLock();
            }));

            tree.SelectionChanged -= RestoreSelectedItemsChangedCommand;
        }

        #endregion

        #region Drag & Drop

        /// <summary>
        /// The point is translated from the reporting element into tree coordinates. A drag may
        /// start only on an item, and not on one whose name is being edited.
        /// </summary>
        private bool TreeDragHitTest(IInputElement input_element, Point hit)
        {
            var element = (UIElement)input_element;
            var tree_coords = element.TranslatePoint(hit, m_tree);
            return IsInTree(m_tree, tree_coords, out var tree_item) && tree_item is not null && !tree_item.IsInEditMode;
        }

        private void TreeDragLeave(IInputElement input_element)
        {

            // Restore selection if the drag cannot move forward
            if (m_cached_selection is not null)
            {
                var tree_element = (TreeViewAdv)input_element;
                if (tree_element is not null)
                {
                    var vm = (SelectionSetsPaneVM)m_tree.DataContext;
                    SelectCachedSelection(vm);
                    m_cached_selection = null;
                }
            }
        }

        /// <summary>
        /// Called repeatedly while a drag hovers over the tree. A material drop is recognized only
        /// when the data has exactly one format and it is the material manager's drag format.
        /// Material drops always count as Over so the target set is selected; other drops are Top
        /// or Bottom. Empty tree space accepts the drop with the tree as the affected element. A
        /// point outside the tree refuses it.
        /// </summary>
        private DragDropEffects TreeDropHitTest(IInputElement input_element, Point tree_hit, DragDropKeyStates key_states, DragDropEffects allowed_effects, out object additional_instructions, ref UIElement affected_element, string[] formats)
        {
            bool isMaterialDrop = false;

            if (formats != null && formats.Length == 1 && formats[0] == LcReMaterialManager.Instance().GetDragFormat())
            {
                isMaterialDrop = true;
                // The snapshot is taken only on the first hover of a drag. TreeDragLeave or the
                // presenter calls reset it to null for the next one.
                if (m_cached_selection == null)
                {
                    var vm = (SelectionSetsPaneVM)m_tree.DataContext;
                    m_cached_selection = new ObservableCollection<SavedItemRep<SetsItemVM>>(vm.SelectedSavedItems);
                }
            }

            var tree_element = (TreeViewAdv)input_element;
            PerformDragScrolling(tree_hit);
            if (IsInTree(m_tree, tree_hit, out var tree_item))
            {
                if (tree_item is not null)
                {
                    var item = (SavedItemRep<SetsItemVM>)tree_item.DataContext;
                    UpdateExpandingFoldersLocation(tree_item);
                    // The split is at half the header height. With a 20-unit header, a cursor at y
                    // = 8 inside the item gives Top and y = 12 gives Bottom.
                    var hit_type = isMaterialDrop ? DragDropInstructions.HitType.Over : TreeItemHitTest(m_tree, tree_hit, tree_item);
                    additional_instructions = new DragDropInstructions(item, hit_type);
                    affected_element = tree_item;

                    // TreeItemHitTest never returns Over, so only material drops change the
                    // selection while hovering.
                    if (hit_type == DragDropInstructions.HitType.Over)
                    {
                        SelectItemUnderCursor(item);
                    }

                    return Gui.Common.View.DropTarget.ProcessDefaultEffects(key_states, allowed_effects);
                }
                else
                {
                    additional_instructions = null;
                    affected_element = tree_element;
                    return Gui.Common.View.DropTarget.ProcessDefaultEffects(key_states, allowed_effects);
                }
            }
            additional_instructions = null;
            return DragDropEffects.None;
        }

        /// <summary>
        /// Nothing happens if the item is already selected. Hovering over a set that was part of
        /// the snapshot brings back the whole original selection; any other set becomes the only
        /// selected one. It expects m_cached_selection to have been set by the hit test or
        /// SetPresenterState.
        /// </summary>
        private void SelectItemUnderCursor(SavedItemRep<SetsItemVM> item)
        {
            var pane_vm = (SelectionSetsPaneVM)m_tree.DataContext;
            if (!pane_vm.SelectedItems.Contains(item))
            {
                if (m_cached_selection.Contains(item))
                {
                    SelectCachedSelection(pane_vm);
                }
                else
                {
                    pane_vm.SelectedItems.Clear();
                    pane_vm.SelectedItems.Add(item);
                }
            }
        }

        /// <summary>
        /// The presenter's drag (MyDropZoneInterface) works like a material drop over the tree: its
        /// start snapshots the selection, the set under the cursor (screen coordinates) is selected
        /// while it hovers, a cancel restores the snapshot and a drop forgets it.
        /// </summary>
        internal bool SelectItemUnderCursor(long x, long y)
        {
            // Screen coordinates are converted into the tree's space. Empty tree space returns
            // false just like a point outside the tree.
            var tree_hit = m_tree.PointFromScreen(new Point(x, y));
            if (IsInTree(m_tree, tree_hit, out var tree_item) && tree_item is not null)
            {
                SelectItemUnderCursor((SavedItemRep<SetsItemVM>)tree_item.DataContext);
                return true;
            }
            return false;
        }

        internal void SetPresenterState()
        {
            // The selection is copied into a new collection, so hover-driven selection changes do
            // not alter the snapshot.
            m_cached_selection = new ObservableCollection<SavedItemRep<SetsItemVM>>(m_vm.SelectedSavedItems);
        }

        internal void ClearPresenterState()
        {
            m_cached_selection = null;
        }

        internal void RestorePresenterState()
        {
            if (m_cached_selection is not null)
            {
                SelectCachedSelection(m_vm);
                // The snapshot is used once. Clearing it makes the next drag take a fresh one.
                m_cached_selection = null;
            }
        }

        /// <summary>The selection snapshot taken when the drag began becomes the pane's selection again.</summary>
        private void SelectCachedSelection(SelectionSetsPaneVM vm)
        {
            // Items are cleared and added one at a time. Each change raises a notification that
            // VM_SelectedItems_CollectionChanged mirrors into the tree.
            vm.SelectedItems.Clear();
            foreach (var cached in m_cached_selection) vm.SelectedItems.Add(cached);
        }

        /// <summary>
        /// The drop on the tree: a saved selection dragged from the model is inserted above the set
        /// hit (Top) or below it, a material dropped on a set is applied to that set's items.
        /// </summary>
        private void TreeDrop(DropParameters drop)
        {
            var instructions = drop.Instructions as DragDropInstructions;
            var vm_item = instructions?.Item as SavedItemRep<SetsItemVM>;
            var formats = drop.DataObject.GetFormats();
            // vm_item is null when the drop lands on empty tree space. Any hit other than Top,
            // including missing instructions, is passed as DropBelow.
            if (BuiltinDragDrop.HasCorrectFormat(drop.DataObject) && BuiltinDragDrop.GetType(drop.DataObject) == LcOmWin32DataObjectEnumBuiltIn.eOmWin32DataObjectHTML)
            {
                m_vm.AddSavedSelection(vm_item, instructions?.Hit == DragDropInstructions.HitType.Top ? Syncfusion.UI.Xaml.TreeView.DropPosition.DropAbove : Syncfusion.UI.Xaml.TreeView.DropPosition.DropBelow);
            }
            else if (formats.Length == 1 && formats[0] == LcReMaterialManager.Instance().GetDragFormat() && vm_item is not null)
            {
                // A material needs a target set, so a material dropped on empty tree space is
                // ignored.
                m_vm.ApplyMaterial(vm_item, drop.DataObject.GetData(formats[0]));
            }
        }

        private DropAdorner ProvideTreeAdorner()
        {
            return m_tree_adorner;
        }

        /// <summary>
        /// Moving to a different item stops the pending count, so the delay always measures
        /// continuous hover over one item. The timer starts only over a collapsed folder and only
        /// if it is not already running, so repeated hit tests on the same folder do not restart
        /// it.
        /// </summary>
        private void UpdateExpandingFoldersLocation(TreeViewItemAdv item)
        {

            // When hovering over a different item, stop the count
            var previous_hover = m_current_hover;
            m_current_hover = item;
            if (m_current_hover != previous_hover)
            {
                m_timer.Stop();
            }

            // Delay the expansion to avoid fast & accidental item expansion
            var item_vm = (SavedItemRep<SetsItemVM>)item.DataContext;
            if (item_vm.Impl.SetsType == SetsItemVMType.Folder)
            {
                if (!item.IsExpanded)
                {
                    if (!m_timer.IsEnabled)
                    {
                        m_timer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// The timer is one-shot. It expands the last hovered item, which is the folder that
        /// started it, since any change of item stops the timer.
        /// </summary>
        private void OnDropHoverTick(object sender, EventArgs e)
        {
            m_timer.Stop();
            m_current_hover.IsExpanded = true;
        }

        /// <summary>
        /// Each hit-test call scrolls one line toward an edge the cursor is within
        /// AutoScrollStartDistance of, unless the tree is already at that limit. For example, with
        /// height 300 and distance 20, y = 290 scrolls down.
        /// </summary>
        private void PerformDragScrolling(Point tree_coords)
        {
            // Vertical scrolling
            if (tree_coords.Y > m_tree.ActualHeight - m_tree.AutoScrollStartDistance && m_tree.ScrollHost.VerticalOffset != m_tree.ScrollHost.ScrollableHeight)
            {
                m_tree.ScrollHost.LineDown();
            }
            if (tree_coords.Y < m_tree.AutoScrollStartDistance && m_tree.ScrollHost.VerticalOffset != 0.0)
            {
                m_tree.ScrollHost.LineUp();
            }

            // Horizontal scrolling
            if (tree_coords.X > m_tree.ActualWidth - m_tree.AutoScrollStartDistance && m_tree.ScrollHost.HorizontalOffset != m_tree.ScrollHost.ScrollableWidth)
            {
                m_tree.ScrollHost.LineRight();
            }
            if (tree_coords.X < m_tree.AutoScrollStartDistance && m_tree.ScrollHost.HorizontalOffset != 0.0)
            {
                m_tree.ScrollHost.LineLeft();
            }
        }

        // Helpers

        private static bool IsInTree(TreeViewAdv tree, Point tree_coords, out TreeViewItemAdv found_item)
        {
            // The method returns true whenever the point hits anything inside the tree, even
            // between items. found_item is then null, and false means nothing was hit.
            found_item = null;
            var is_hit = tree.InputHitTest(tree_coords) as DependencyObject;
            if (is_hit is not null)
            {
                var item = DependencyOperations.FindParent<TreeViewItemAdv>(is_hit);
                if (item is not null)
                {
                    found_item = item;
                }
                return true;
            }
            return false;
        }

        private static DragDropInstructions.HitType TreeItemHitTest(TreeViewAdv tree, Point tree_hit, TreeViewItemAdv item)
        {
            // The position is measured from the item's top, while the split uses only the complete
            // header's height. On an expanded item, a point over its children therefore counts as
            // Bottom.
            var pos = tree.TranslatePoint(tree_hit, item);
            if (pos.Y < ItemHeader(item).ActualHeight / 2)
            {
                return DragDropInstructions.HitType.Top;
            }
            else
            {
                return DragDropInstructions.HitType.Bottom;
            }
        }

        private static FrameworkElement ItemHeader(TreeViewItemAdv item)
        {
            // The template part is looked up by name. A template without it makes this return
            // null.
            return (FrameworkElement)item.Template.FindName("PART_CompleteHeader", item);
        }

        private static FrameworkElement ItemHeaderContent(TreeViewItemAdv item)
        {
            return (FrameworkElement)item.Template.FindName("PART_ItemContent", item);
        }

        #endregion

        private void TreeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            var tree = (TreeViewAdv)sender;
            // Selection-changed events that bubble up from elements inside the tree are ignored.
            // Only the tree's own change pushes its single SelectedItem to the view model, or null
            // when it is not a SavedItemRep.
            if (sender != e.OriginalSource)
            {
                return;
            }

            var vm = m_tree.DataContext as SelectionSetsPaneVM;
            if (vm is not null)
            {
                vm.SelectedItem = tree.SelectedItem as SavedItemRep<SetsItemVM>;
            }
        }

        #region Fields

        private SelectionSetsPaneVM m_vm;
        /// <summary>
        /// This flag is shared by both sync directions to stop a copy from triggering the opposite
        /// copy.
        /// </summary>
        private bool m_doing_collection_copy;
        /// <summary>
        /// These are collapsed, unselected nodes whose next selection by the tree is reverted. The
        /// list is emptied after each Add batch.
        /// </summary>
        private readonly List<SavedItemRep<SetsItemVM>> m_block_selection;

        private MyDropAdorner m_tree_adorner;
        private DispatcherTimer m_timer;
        /// <summary>
        /// This is the item the drag last hovered over. OnDropHoverTick expands it.
        /// </summary>
        private TreeViewItemAdv m_current_hover;

        /// <summary>
        /// The selection held before a material or presenter drag. It is null when no such drag is
        /// in progress.
        /// </summary>
        private ObservableCollection<SavedItemRep<SetsItemVM>> m_cached_selection;

        #endregion

        #region Custom drop adorner class

        /// <summary>
        /// The drop indicator over the tree. It shows a full-width insertion line with inward
        /// arrowheads at both ends, or a rounded box around an item header when the drop goes into
        /// a folder.
        /// </summary>
        class MyDropAdorner : DropAdorner
        {
            /// <summary>
            /// Point defined in tree coordinate system
            /// </summary>
            private Point m_insertion_startPoint;

            /// <summary>
            /// Point defined in tree coordinate system
            /// </summary>
            private Point m_insertion_endPoint;

            /// <summary>
            /// Also defined in tree space
            /// </summary>
            private Rect m_hover_box;

            /// <summary>
            /// The pen and triangle are frozen, so they cannot change and can be shared by every
            /// adorner instance.
            /// </summary>
            private static readonly Pen m_pen;
            private static readonly PathGeometry m_triangle;
            static MyDropAdorner()
            {
                // creates the pen
                m_pen = new Pen
                {
                    Brush = Brushes.Gray,
                    Thickness = 2
                };
                m_pen.Freeze();

                // creates the triangle
                var line_1 = new LineSegment(new Point(0, -5), false);
                line_1.Freeze();
                var line_2 = new LineSegment(new Point(0, 5), false);
                line_2.Freeze();

                var figure = new PathFigure
                {
                    StartPoint = new Point(5, 0)
                };
                figure.Segments.Add(line_1);
                figure.Segments.Add(line_2);
                figure.Freeze();
                m_triangle = new PathGeometry();
                m_triangle.Figures.Add(figure);
                m_triangle.Freeze();
            }

            public MyDropAdorner(UIElement adorned_element)
                : base(adorned_element)
            {
            }

            protected override Geometry GetLayoutClip(Size layoutSlotSize)
            {
                // Drawing is clipped to the adorner's layout slot, so the indicator never paints
                // outside the tree.
                return new RectangleGeometry(new Rect(layoutSlotSize));
            }

            protected override void OnDropRender(DrawingContext drawingContext)
            {
                var insertion_type = CalculatePositions();
                // Line and Group draw as described. None draws nothing, for example when the
                // cursor is outside the tree.
                if (insertion_type == InsertionType.Line)
                {
                    drawingContext.DrawLine(m_pen, m_insertion_startPoint, m_insertion_endPoint);
                    DrawTriangle(drawingContext, m_insertion_startPoint, 0);
                    // The end arrow is turned 180 degrees, so both arrowheads point inward along
                    // the line.
                    DrawTriangle(drawingContext, m_insertion_endPoint, 180);
                }
                else if (insertion_type == InsertionType.Group)
                {
                    drawingContext.DrawRoundedRectangle(null, m_pen, m_hover_box, 1, 1);
                }
            }

            private void DrawTriangle(DrawingContext drawingContext, Point origin, double angle)
            {
                // The rotation pushed second applies first, turning the triangle about its base
                // before it moves to origin. Two pushes need two pops.
                drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
                drawingContext.PushTransform(new RotateTransform(angle));
                drawingContext.DrawGeometry(m_pen.Brush, null, m_triangle);
                drawingContext.Pop();
                drawingContext.Pop();
            }

            enum InsertionType
            {
                Line,
                Group,
                None
            }

            /// <summary>
            /// The indicator is computed from the adorner's Position with the same IsInTree and
            /// TreeItemHitTest used by the drop hit test. It fills the shared points and box and
            /// returns which shape to draw.
            /// </summary>
            private InsertionType CalculatePositions()
            {
                var tree = (TreeViewAdv)AdornedElement;
                var mouse_position = Position;
                if (IsInTree(tree, mouse_position, out var treeItem))
                {
                    if (treeItem is not null)
                    {
                        var hit_type = TreeItemHitTest(tree, mouse_position, treeItem);
                        var header = ItemHeaderContent(treeItem);
                        var header_tree_pos = header.TranslatePoint(new Point(0, 0), tree);
                        var header_height = header.ActualHeight;

                        m_hover_box.Height = header_height;
                        m_hover_box.Width = header.ActualWidth;
                        m_hover_box.Location = header_tree_pos;

                        m_insertion_startPoint.X = 0;
                        m_insertion_startPoint.Y = header_tree_pos.Y;
                        m_insertion_endPoint.X = tree.ActualWidth;
                        m_insertion_endPoint.Y = header_tree_pos.Y;
                        // For Bottom, the line moves to the header's lower edge. For example, a
                        // header at y = 40 with height 20 gives a line at y = 60.
                        if (hit_type == DragDropInstructions.HitType.Bottom)
                        {
                            m_insertion_startPoint.Y += header_height;
                            m_insertion_endPoint.Y += header_height;

                            var tree_vm = treeItem.DataContext as SavedItemRep<SetsItemVM>;
                            if (tree_vm is not null && tree_vm.Impl.SetsType == SetsItemVMType.Folder)
                            {
                                // Dropping on the lower half of a collapsed or childless folder is
                                // shown as dropping into it, with a box around its header instead
                                // of a line.
                                if (!treeItem.IsExpanded || treeItem.Items.Count == 0)
                                {
                                    return InsertionType.Group;
                                }
                            }
                        }
                        return InsertionType.Line;
                    }
#pragma warning disable IDE0010

                    else
                    {
                        if (tree.Items.Count > 0)
                        {
                            // The last top-level item's container's ActualHeight includes any
                            // expanded children, so the line is drawn below its whole subtree.
                            var index = tree.Items[tree.Items.Count - 1];
                            var item = tree.GetContainerFromItem(index);
                            // If that item has no realized container, no case returns, so nothing
                            // is drawn.
                            if (item is not null)
                            {
                                var itemPos = item.TranslatePoint(new Point(0, item.ActualHeight), tree);

                                m_insertion_startPoint.X = 0;
                                m_insertion_startPoint.Y = itemPos.Y;
                                m_insertion_endPoint.X = tree.ActualWidth;
                                m_insertion_endPoint.Y = itemPos.Y;

                                return InsertionType.Line;
                            }
                        }
                        else if (tree.Items.Count == 0)
                        {
                            // An empty tree shows the insertion line along its top edge.
                            m_insertion_startPoint.X = 0;
                            m_insertion_startPoint.Y = 0;
                            m_insertion_endPoint.X = tree.ActualWidth;
                            m_insertion_endPoint.Y = 0;

                            return InsertionType.Line;
                        }
                    }

#pragma warning restore IDE0010

                }

                return InsertionType.None;
            }
        }

        #endregion

    }

}
