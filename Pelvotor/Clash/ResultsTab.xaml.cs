using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Syncfusion.Data;
using Syncfusion.Data.Extensions;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.ScrollAxis;
using Syncfusion.UI.Xaml.TreeGrid;
using Syncfusion.UI.Xaml.TreeGrid.Filtering;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Lockable = Autodesk.Pelvotor.Gui.Utilities.Lockable;


namespace Autodesk.Pelvotor.Clash
{
    [ViewSortHint("3")]
    public partial class ResultsTab : UserControl, IResultsProvider
    {
        Lockable m_batch_change_lock = new Lockable();
        Lockable m_status_combo_opened = new Lockable();
        Lockable m_priority_combo_opened = new Lockable();

        public ResultsTab(IUnityContainer container, IEventAggregator eventAggregator,
            IClashService service, IUIService uiService)
        {
            eventAggregator.GetEvent<SortResultsColumnFired>().Subscribe(SortColumn);
            m_event_aggregator = eventAggregator;
            m_clash_service = service;
            m_ui_service = uiService;

            InitializeComponent();

            FocusManager.SetIsFocusScope(DataGrid_Results, true);

            m_vm = container.Resolve<ResultsTabVM>();
            DataContext = m_vm;
            m_vm.SetColumns(DataGrid_Results.Columns);
            foreach (var gr in DataGrid_Results.Columns)
            {
                gr.MinimumWidth = 10;
            }

            m_ui_service.SetResultsProvider(this);
            
            // Seems not to be bound by default so have to do it manually 
            DataGrid_Results.NotificationSubscriptionMode = NotificationSubscriptionMode.CollectionChange | NotificationSubscriptionMode.PropertyChange;
            // The grid and the view model share one SelectedItems collection, so
            // MaybeUpdateSelection and the batch changes work directly on what the grid shows.
            DataGrid_Results.SelectedItems = m_vm.SelectedItems;

            // Make sure we're up to date with any commands invoked from other UI in the plugin
            m_event_aggregator.GetEvent<StartCellEdit>().Subscribe(e => Dispatcher.BeginInvoke(new System.Action(() => StartCellEdit(e)), DispatcherPriority.Render));
            m_event_aggregator.GetEvent<EndCellEdit>().Subscribe(EndCellEdit);
            m_event_aggregator.GetEvent<ForceCancelEdit>().Subscribe(CancelCellEdit);
            m_event_aggregator.GetEvent<ForceIntoView>().Subscribe(ScrollIntoView);
            m_event_aggregator.GetEvent<PropsChanged>().Subscribe(OnIssuePropertyChanged);
            m_event_aggregator.GetEvent<FilteringModeChanged>().Subscribe(FilteringModeChanged);

            // View handlers are attached each time the items source is set, because a new source
            // gives a new View. A null source or View leaves them unattached.
            DataGrid_Results.ItemsSourceChanged += (_s, _e) => 
            {
                if (DataGrid_Results.View != null && DataGrid_Results.ItemsSource != null)
                {
                    DataGrid_Results.View.CurrentChanged += DataGrid_Results_CurrentItemChanged;
                    DataGrid_Results.View.NodeCollectionChanged += DataGrid_Results_VisibleNodesChanged;
                }
            };

            DataGrid_Results.RowDragDropController.DragStart += RowDragDropController_DragStart;
            DataGrid_Results.RowDragDropController.DragOver += RowDragDropController_DragOver;
            DataGrid_Results.RowDragDropController.Drop += RowDragDropController_Drop;

            // Register these so that we get a comparator that works for
            // dotNetRDBLink columns
            DataGrid_Results.SortComparers.Add(new SortComparer { PropertyName = ColumnMappingNames.Name, Comparer = new NameComparer() });
            DataGrid_Results.SortComparers.Add(new SortComparer { PropertyName = ColumnMappingNames.Status, Comparer = new StatusComparer() });
            DataGrid_Results.SortComparers.Add(new SortComparer { PropertyName = ColumnMappingNames.Priority, Comparer = new PriorityResultComparer() });
            DataGrid_Results.SortComparers.Add(new SortComparer { PropertyName = ColumnMappingNames.GridLevel, Comparer = new ElevationComparer() });

            // Custom comparers for sorting columns which may vary in LRC linked string columns
            DataGrid_Results.SortComparers.Add(new SortComparer { PropertyName = ColumnMappingNames.AssignedTo, Comparer = new AssigneeComparer(obj => (obj as ClashIssueVM)?.AssignedTo) });
            DataGrid_Results.SortComparers.Add(new SortComparer { PropertyName = ColumnMappingNames.ApprovedBy, Comparer = new AssigneeComparer(obj => (obj as ClashIssueVM)?.ApprovedBy) });
            DataGrid_Results.SortComparers.Add(new SortComparer { PropertyName = ColumnMappingNames.ResolvedBy, Comparer = new AssigneeComparer(obj => (obj as ClashIssueVM)?.ResolvedBy) });
            DataGrid_Results.CopyContent += DataGrid_Results_CopyContent;


            // Refreshes the filter when the model selection changes; it only has an effect while
            // selection filtering is on.
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Changed += CurrentSelection_Changed;

            DataGrid_Results.Loaded += (s, e) =>
            {
                ScrollingPreviewHandler.AttachToScrollEvents(DataGrid_Results, Preview_Popup, m_clash_service);
            };

            // The deduplicators merge bursts of property changes into one refresh and one re-sort,
            // so the grid isn't refreshed once per item.
            m_update_filtering = new Autodesk.Pelvotor.Gui.Utilities.EventDeduplication();
            m_update_filtering.Action += (s, e) => { DataGrid_Results.View.RefreshFilter(); };
            m_update_sorting = new Autodesk.Pelvotor.Gui.Utilities.EventDeduplication();
            m_update_sorting.Action += (s, e) => { DataGrid_Results.View.Refresh(); };
        }

        private void CurrentSelection_Changed(object sender, EventArgs e)
        {
            if (m_vm.FilteringMode != SelectionFilteringMode.Off && DataGrid_Results.View != null)
            {
                DataGrid_Results.View.RefreshFilter();
            }
        }

        private void OnIssuePropertyChanged(string property_name)
        { 
            TreeGridColumn column = null;
            try
            {
                // Not every property name is a grid column, and the lookup can throw, so a failure
                // leaves column null and nothing is refreshed.
                column = DataGrid_Results.Columns[property_name];
            }
            catch
            {
                // Can't find it
            }
            
            if (column != null && DataGrid_Results.View != null)
            {
                // Refiltering is tried first; if the column is filtered, a sort refresh is not
                // also triggered for it.
                if (column.FilterPredicates != null &&
                    column.FilterPredicates.Any())
                {
                    m_update_filtering.Trigger(this, EventArgs.Empty);
                }
                else if (DataGrid_Results.View.SortDescriptions != null
                    && DataGrid_Results.View.SortDescriptions.Any(d => d.ColumnName == property_name))
                {
                    m_update_sorting.Trigger(this, EventArgs.Empty);
                }
            }
        }

        private bool Filter(object item)
        {
            var clashIssue = item as ClashIssueVM;

            return !m_vm.UIService.IsFilteredOut(clashIssue);
        }

        /// <summary>
        /// Turning the mode off removes only the view-level Filter predicate; column
        /// FilterPredicates are separate and stay in place.
        /// </summary>
        private void FilteringModeChanged(object item)
        {
            // Ensure column filters stay in place
            if (m_vm.FilteringMode == SelectionFilteringMode.Off)
            {
                DataGrid_Results.View.Filter = null;
            }
            else
            {
                DataGrid_Results.View.Filter = Filter;
            }
            DataGrid_Results.View.RefreshFilter();
        }

        void RowDragDropController_DragStart(object sender, TreeGridRowDragStartEventArgs e)
        {
            // Nodes are collected first and removed afterwards, because DraggingNodes can't be
            // changed while it is being enumerated.
            var itemsToRemove = new List<TreeNode>();

            foreach (var node in e.DraggingNodes)
            {
                var vm = node.Item as ClashIssueVM;
                if (vm == null || vm.IsGroup)
                {
                    itemsToRemove.Add(node);
                }
            }

            e.DraggingNodes.RemoveRange(itemsToRemove);
            // When only groups or nodes that aren't issues were picked, there is nothing to drag,
            // so the drag is cancelled.
            e.Handled = !e.DraggingNodes.Any();
        }

        void RowDragDropController_DragOver(object sender, TreeGridRowDragOverEventArgs e)
        {
            e.ShowDragUI = false;

            if (e.IsFromOutSideSource)
            {
                e.Handled = true;
                return;
            }

            var vm = e.TargetNode?.Item as ClashIssueVM;
            // Results can't hold children, so dropping onto a result as its child is rejected;
            // dropping before or after it is still allowed.
            if (vm != null && !vm.IsGroup) // no nested childeren.
            {
                if (e.DropPosition == DropPosition.DropAsChild)
                {
                    e.Handled = true;
                }
                return;
            }
        }

        void RowDragDropController_Drop(object sender, TreeGridRowDropEventArgs e)
        {
            if (e.IsFromOutSideSource)
            {
                e.Handled = true;
                return;
            }

            var vm = e.TargetNode?.Item as ClashIssueVM;
            // Repeats the DragOver check, because a drop can still arrive at a child position
            // under a result.
            if (vm != null && !vm.IsGroup && e.DropPosition == DropPosition.DropAsChild)
            {
                e.Handled = true;
                return;
            }
        }

        void ScrollIntoView(ClashIssueVM vm)
        {
            if (DataGrid_Results.View != null)
            {
                // If we need to expand a group, find the target ClashGroupVM parent first (if there is one)
                if (vm != null && vm.ParentGroup != null && !vm.ParentGroup.IsExpanded)
                {

                    // A negative index means the group is not in the filtered tree at present.
                    var index = TreeGridIndexResolver.ResolveToRowIndex(DataGrid_Results, vm.ParentGroup);
                    // If we're in a filtered state, this result may not be in the tree anymore
                    if (index >= 0)
                    {
                        DataGrid_Results.ExpandNode(index);
                    }
                }

                if (vm == null)
                {
                    // Need to handle the 'none' cases - for these we just scroll back to the top.
                    DataGrid_Results.ScrollInView(new RowColumnIndex(0, 0));
                    return;
                }

                var rowIndex = TreeGridIndexResolver.ResolveToRowIndex(DataGrid_Results, vm);
                // Possibly not visible if we're filtered out
                if (rowIndex >= 0)
                {

                    DataGrid_Results.ScrollInView(new RowColumnIndex(rowIndex, 0));
                }
            }
        }

        void CancelCellEdit(bool x)
        {
            DataGrid_Results.SelectionController.CurrentCellManager.EndEdit(false);
        }

        void EndCellEdit(string columnMappingName)
        {
            var targetColumn = DataGrid_Results.Columns.FirstOrDefault(x => x.MappingName == columnMappingName);

            if (targetColumn == null)
            {
                return;
            }
            DataGrid_Results.SelectionController.CurrentCellManager.EndEdit(acceptChanges: true);
        }

        void StartCellEdit(string columnMappingName)
        {
            if (!DataGrid_Results.SelectionController.CurrentCellManager.HasCurrentCell ||
                DataGrid_Results.SelectedItems.Count != 1)
            {
                return;
            }

            var targetColumn = DataGrid_Results.Columns.FirstOrDefault(x => x.MappingName == columnMappingName);

            if (targetColumn == null)
            {
                return;
            }

            // Row 0 stands for "no usable current cell", and also the header row, so editing never
            // starts there.
            var currentRowIndex = DataGrid_Results.SelectionController.CurrentCellManager.CurrentCell is TreeDataColumnBase currentCell && currentCell.IsCurrentCell
                ? currentCell.RowIndex
                : 0;
            if (currentRowIndex == 0)
            {
                // We might be some level other than the root, so only if we're the root table can we
                // check we're not on the header before moving down.
                return;
            }

            var colIndex = DataGrid_Results.Columns.IndexOf(targetColumn);

            // The current cell moves to the requested column in the same row before editing
            // starts, so the edit opens in that column.
            DataGrid_Results.SelectionController.MoveCurrentCell(new RowColumnIndex(currentRowIndex, colIndex));
            DataGrid_Results.SelectionController.CurrentCellManager.BeginEdit();
        }

        void OnItemDetailsRowCollapsed(object sender, RoutedEventArgs e)
        {
            ItemDetailsRow.Height = GridLength.Auto;
        }

        void OnItemDetailsRowExpanded(object sender, RoutedEventArgs e)
        {
            ItemDetailsRow.Height = new GridLength(ItemDetailsRowHeight);
        }

        void EditItem_Click(object sender, RoutedEventArgs e)
        {
            StartCellEdit(ColumnMappingNames.Name);
        }

        void ExpandItem_Click(object sender, RoutedEventArgs e)
        {
            var selected = DataGrid_Results.SelectedItems.Cast<ClashIssueVM>();

            foreach (var item in selected)
            {
                item.IsExpanded = true;
            }
        }

        void CollapseItem_Click(object sender, RoutedEventArgs e)
        {
            var selected = DataGrid_Results.SelectedItems.Cast<ClashIssueVM>();

            foreach (var item in selected)
            {
                item.IsExpanded = false;
            }
        }

        void SortAscendingItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menu_item && menu_item.DataContext is TreeGridColumnContextMenuInfo context_menu_info)
            {
                var grid = context_menu_info.Column;

                // Build info for latest sort
                SortColumn(new ColumnSortInfo
                {
                    MappingName = grid.MappingName,
                    Direction = ListSortDirection.Ascending,
                });
            }
        }

        void SortDescendingItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menu_item && menu_item.DataContext is TreeGridColumnContextMenuInfo context_menu_info)
            {
                var grid = context_menu_info.Column;

                // Build info for latest sort
                SortColumn(new ColumnSortInfo
                {
                    MappingName = grid.MappingName,
                    Direction = ListSortDirection.Descending,
                });
            }
        }

        void AssignDefault_Click(object sender, RoutedEventArgs e)
        {
            var d = m_ui_service.CurrentTest.DefaultAssignee;
            // Check this, as another source of context pane items is the keyboard shortcut,
            // where the menu item is only there if the real Pelvotor API reports a default
            // assignee.
            if (d != null && d.Assigned)
            {
                AssignToSelected(d);
            }
        }

        void AssignItem_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new AssignDialog();
            dlg.DataContext = m_vm.AssignDialog;
            m_vm.AssignDialog.Notes = string.Empty;

            var issues = m_vm.GetValidSelectedItems().ToList();

            var previous_assigned = issues.FirstOrDefault()?.AssignedTo;
            // When the selected items have different assignees, no single previous assignee is
            // shown.
            if (issues.Count( i => i.AssignedTo == previous_assigned ) != issues.Count)
            {
                // Mixed assignment
                previous_assigned = null;
            }
            m_vm.AssignDialog.PreviousAssigned = previous_assigned;

            // Always start with the default assignee.
            // But if there is no default assignee, choose the previously assigned.
            var default_assigned = m_ui_service.CurrentTest.DefaultAssignee;
            if (default_assigned == null || !default_assigned.Assigned)
            {
                default_assigned = m_vm.AssignDialog.PreviousAssigned;
            }
            m_vm.AssignDialog.UpdateAssignees(default_assigned);

            var result = DialogHelper.ShowModal( dlg, ClashDockPane.RootVisual );
            if (result == true)
            {
                AssignToSelected(m_vm.AssignDialog.Assignee);
            }
        }

        void AssignToSelected(Assignee assignee)
        {
            // No default assignee or we don't have anyone assigned
            if (assignee == null || !assignee.Assigned)
            {
                return;
            }

            var trans_name = ClashDockPane.GetLocalisedString("assigned_transaction");

            // Only those selected that are currently shown and valid
            var selected = m_vm.GetValidSelectedItems().ToList();

            var results = new List<IClashResult>();

            // Wrapping all assignments in one operation and one transaction gives one undoable
            // step.
            using (m_clash_service.Tests.RunOperation(m_vm.IsOverItemThreshold(selected), rebuildAfter: true))
            {
                using (var trans = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(trans_name))
                {
                    results.AddRange(selected.Select(x => x.ApiResult));
                    foreach (var item in selected)
                    {
                        item.Assign(assignee, m_vm.AssignDialog.Notes);
                    }
                    trans.Commit();
                }
            }
            // The view models are looked up again from their API results, since the assignment may
            // have rebuilt them, and the selection is restored.
            m_vm.UpdateSelectedItems(results.Select(x => m_clash_service.Tests.FindIssueVmFromIssue(x)).ToList());
        }

        void SortColumn(ColumnSortInfo columnInfo)
        {
            try
            {
                // The wait cursor is always cleared in finally, even if the sort throws.
                Mouse.OverrideCursor = Cursors.Wait;
                SortColumnInt(columnInfo);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        void SortColumnInt(ColumnSortInfo columnInfo)
        {
            // The Center column is never sorted itself; sorting it only scrolls the current issue
            // into view.
            if (columnInfo.MappingName != ColumnMappingNames.Center)
            {
                if (columnInfo.Direction != null)
                {
                    //current selected order which is set in the ColumnInfo object
                    UpdateCurrentSortDirection(columnInfo, (ListSortDirection)columnInfo.Direction);
                }
                else
                {
                    //invert order of last sort
                    var oldSortOrder = GetCurrentSortDirection(columnInfo);
                    var newSortOrder = ListSortDirection.Ascending;
                    if (oldSortOrder == ClashSortDirection.Ascending)
                    {
                        newSortOrder = ListSortDirection.Descending;
                    }
                    UpdateCurrentSortDirection(columnInfo, newSortOrder);
                }
            }
            else
            {
                if (ClashCurrentIssue.CurrentIssue == null)
                {
                    return; // Nothing to center on
                }

                // This is a special case - we sort on "none", so that
                // the user has a convenient way of scrolling the
                // selected item into view.  This "sort" needs to work by moving
                // the current selection into place.  Technically we should perhaps
                // handle the inversion that is invoked when someone clicks on the column
                // header the first time round.
                //
                // Should we be restricting this to the case where the object is actually in the current
                // filtered view?  If it's already onscreen, should we do anything?
                DataGrid_Results.SortColumnDescriptions.Clear();

                using (m_clash_service.Tests.RunOperation(m_ui_service.CurrentTest, rebuildAfter: true))
                {
                    // Don't *really* need to re-sort the data - we just want top update the current selection to
                    // make sure it's visible.
                    m_clash_service.SortResults(ClashResultSortMode.None, ClashSortDirection.Ascending);
                }

                ForceCurrentIssueRefresh();
            }
        }

        /// <summary>
        /// Re-applies the current issue after the results have been re-sorted, if it is still visible.
        /// <seealso cref="SortColumnInt"/>
        /// </summary>
        public void ForceCurrentIssueRefresh()
        {
            // Some sorts can break the current selection, so make sure we update it if it needs it.
            // Doesn't appear to be a problem, since we're providing the items anyway.  Re-factor to make it 
            // unconditional if that turns out not to be the case.
            var current_issue = ClashCurrentIssue.CurrentIssue;
            // The current issue is cleared before any check, so it is left cleared when its view
            // model is gone or no longer under its parent.
            ClashCurrentIssue.ClearCurrentIssue(); // Bug in NW seems to require this

            if (current_issue == null)
            {
                return; // Nothing to reset
            }

            // Note that this doesn't preserve multiple selection - we're not using it at present though
            // for sorting columns.  If we were we'd need something different.
            var current_vm = m_clash_service.Tests.FindIssueVmFromIssue( current_issue );

            if (current_vm == null)
            {
                return;
            }

            ClashHierarchyVM parent = current_vm.ParentGroup;
            if (parent == null)
            {
                // Must be on the root
                parent = m_ui_service.CurrentTest;
            }

            // The issue is only restored when its parent (the test for root items) still lists it
            // as a child.
            if (parent.Children.Contains(current_vm))
            {
                // The current issue is still visible
                ClashCurrentIssue.CurrentIssue = current_issue;
            }
        }

        ClashSortDirection GetCurrentSortDirection(ColumnSortInfo columnInfo)
        {
            var targetColumn = DataGrid_Results.Columns.Where(x => x.MappingName == columnInfo.MappingName).FirstOrDefault();
            if (targetColumn != null)
            {
                // Any state other than an explicit Descending on this column counts as Ascending.
                var currentSort = DataGrid_Results.SortColumnDescriptions.FirstOrDefault(d => d.ColumnName == columnInfo.MappingName);
                if (currentSort != null && currentSort.SortDirection == ListSortDirection.Descending)
                {
                    return ClashSortDirection.Descending;
                }
            }

            return ClashSortDirection.Ascending;
        }

        void UpdateCurrentSortDirection(ColumnSortInfo columnInfo, ListSortDirection newDirection)
        {
            // Only sort on one column
            DataGrid_Results.SortColumnDescriptions.Clear();
            DataGrid_Results.SortColumnDescriptions.Add(new Syncfusion.UI.Xaml.Grid.SortColumnDescription { ColumnName = columnInfo.MappingName, SortDirection = newDirection });
        }

        double ItemDetailsRowHeight
        {
            get
            {
                // Can be null at startup
                if (DataContext == null)
                {
                    // NaN before the view model exists, so GridLength isn't given a stored height
                    // too early.
                    return double.NaN;
                }
                else
                {
                    return (DataContext as ResultsTabVM).ItemDetailsHeight;
                }
            }

            set
            {
                if (DataContext != null)
                {
                    (DataContext as ResultsTabVM).ItemDetailsHeight = value;
                }
            }
        }

        void ItemsSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            const double MIN_HEIGHT = 142;
            // Dragging the splitter down (positive VerticalChange) makes the details row smaller.
            // For example, 300 minus 200 gives 100, which is below 142 and is clamped.
            var new_height = ItemDetailsRow.ActualHeight - e.VerticalChange;

            // Minimum allowed (#all its subsections must retain at least 1 item's worth of display, but no other
            // minimums must be observed
            if (new_height < MIN_HEIGHT)
            {
                // Stop it being lost
                ItemDetailsRow.Height = new GridLength(MIN_HEIGHT);
                // The clamped height is not saved to the view model, so the stored height keeps
                // its earlier value.
                e.Handled = true;
                return;
            }

            ItemDetailsRowHeight = new_height;
        }

        void DataGrid_Results_CopyContent(object sender, Syncfusion.UI.Xaml.Grid.GridCopyPasteEventArgs e)
        {
            if (m_vm.CopyNameCellCommand.CanExecute(null))
            {
                m_vm.CopyNameCellCommand.Execute(null);
            }
            // Always handled, so the grid's own copy never runs, even when the name-copy command
            // can't execute.
            e.Handled = true;
        }

        void DataGrid_Results_TreeGridContextMenuOpening(object sender, TreeGridContextMenuEventArgs e)
        {
            if (e.ContextMenuInfo is TreeGridNodeContextMenuInfo info)
            {
                // We don't do changes to current selection as for most other grids.
                // Right-clicking on unselected items instead applies to all items
                // that are selected, but we do update the displayed item's item details
                // if that is docked const.
                var item = info.TreeNode.Item as ClashIssueVM;
                // The selection is not changed here; the context menu acts on the whole existing
                // selection.
                m_vm.CurrentContextItem = item;
            }
        }

        void DataGrid_Results_CurrentItemChanged(object sender, EventArgs e)
        {
            var node = DataGrid_Results.View.CurrentItem as TreeNode;
            ClashIssueVM issue = null;
            if (node != null)
            {
                issue = node.Item as ClashIssueVM;
            }

            if (m_ui_service.CurrentIssue != issue)
            {
                // The guard stops the change in the service's current issue from coming back and
                // moving the grid's current item again.
                using (m_vm.CurrentIssueReentrancyGuard.Lock())
                {
                    m_ui_service.SetCurrentIssue(issue);
                }
            }
        }

        void MaybeUpdateSelection(ClashIssueVM item)
        {
            // We do need to update the selection in the case where people use the
            // combo, otherwise right-clicking to change the combo may cause
            // weird interactions with another selected item.
            if (!m_vm.SelectedItems.Contains(item))
            {
                // Replacing the selection with this single row means a combo change on an
                // unselected row applies only to that row and not to items selected earlier.
                m_vm.SelectedItems.Clear();
                m_vm.SelectedItems.Add(item);
            }
        }

        void Status_DropDownOpened(object sender, EventArgs e)
        {
            if (!(sender is FrameworkElement control))
            {
                return;
            }
            if (!(control.DataContext is ClashIssueVM clashIssue))
            {
                return;
            }

            MaybeUpdateSelection(clashIssue);
            // Marks that the following SelectionChanged comes from the user. It is acquired after
            // the selection is updated, so the batch uses the row whose combo was opened.
            m_status_combo_opened.AcquireLock();
        }

        void Status_DropDownClosed(object sender, EventArgs e)
        {
            m_status_combo_opened.ReleaseLock();
        }

        void Status_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only user choices count: the drop-down must be open, no batch may be running, and
            // exactly one value must have been added. SelectionChanged from the OneWay binding
            // filling the combo happens while it is closed and is ignored.
            if (m_status_combo_opened.IsLocked
             && !m_batch_change_lock.IsLocked
             && m_vm.SelectedItems.Any()
             && e.AddedItems.Count == 1)
            {
                // The flag is released on the first accepted change, so later SelectionChanged
                // events from the same drop-down (for example rebinding as values update) don't
                // start a second batch.
                m_status_combo_opened.ReleaseLock();
                var status = e.AddedItems[0] as LocalisedEnum<ClashResultStatus>;
                // Items that already hold the chosen status are left out; if none are left, no
                // transaction is opened.
                var selected = m_vm.SelectedItems.Cast<ClashIssueVM>().Where(i => i.Status != status).ToList();
                if (selected.Any())
                {
                    // The change runs later at DataBind priority, after the combo has finished its
                    // own selection handling; the list of items is captured now so later selection
                    // changes don't alter which items are updated.
                    Dispatcher.BeginInvoke(new System.Action( () =>
                    {
                        // The operation token, batch lock and transaction are disposed in reverse
                        // order at the end of the lambda, so the transaction closes before the
                        // lock is released and every changed status becomes one undoable step.
                        using var _token = m_clash_service.Tests.RunOperation(m_vm.IsOverItemThreshold(selected), rebuildAfter: true);
                        // While this lock is held, SelectionChanged events raised by rows whose
                        // bound Status updates are ignored, so one user choice can't set off
                        // further batch changes.
                        using var _lock = m_batch_change_lock.Lock();
                        var trans_name = ClashDockPane.GetLocalisedString("changed_status_transaction");
                        using var trans = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(trans_name);
                        foreach (var item in selected)
                        {
                            item.Status = status;
                        }
                    }), DispatcherPriority.DataBind);
                }
            }
        }

        void Priority_DropDownOpened(object sender, EventArgs e)
        {
            if (!(sender is FrameworkElement control))
            {
                return;
            }
            if (!(control.DataContext is ClashIssueVM clashIssue))
            {
                return;
            }

            MaybeUpdateSelection(clashIssue);
            // Acquired after the selection is updated, for the same reason as in the status
            // drop-down.
            m_priority_combo_opened.AcquireLock();
        }

        void Priority_DropDownClosed(object sender, EventArgs e)
        {
            m_priority_combo_opened.ReleaseLock();
        }

        void Priority_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same gating as for status: the drop-down must be open, no batch may be running, and
            // exactly one value must have been added.
            if (m_priority_combo_opened.IsLocked
             && !m_batch_change_lock.IsLocked
             && m_vm.SelectedItems.Any()
             && e.AddedItems.Count == 1)
            {
                m_priority_combo_opened.ReleaseLock();
                var priority = e.AddedItems[0] as LocalisedEnum<ClashPriority.Value>;
                var selected = m_vm.SelectedItems.Cast<ClashIssueVM>().Where(i => i.Priority != priority).ToList();
                if (selected.Any())
                {
                    // Same deferral as for status: the captured selection is applied later at
                    // DataBind priority, inside one transaction, so the change is one undoable
                    // step.
                    Dispatcher.BeginInvoke(new System.Action(() => 
                    {
                        using var _token = m_clash_service.Tests.RunOperation(m_vm.IsOverItemThreshold(selected), rebuildAfter: true);
                        // Held until the lambda ends, so SelectionChanged events from rebinding
                        // priority cells are ignored while the batch runs.
                        using var _lock = m_batch_change_lock.Lock();
                        var trans_name = ClashDockPane.GetLocalisedString("changed_result_priority_transaction");
                        using var trans = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(trans_name);
                        foreach (var item in selected)
                        {
                            item.Priority = priority;
                        }
                    }), DispatcherPriority.DataBind);
                }
            }
        }

        void DataGrid_Results_FilterChanged(object sender, TreeGridFilterChangedEventArgs e)
        {
            UpdateFilteringCount(null);
        }

        void DataGrid_Results_VisibleNodesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateFilteringCount(null);
        }

        static SavedItem FromTreeNode(TreeNode n)
        {
            ClashIssueVM leaf = n?.Item as ClashIssueVM;
            
            if (leaf == null)
            {
                return null;
            }
            return leaf.ApiItem;
        }
        #region IResultsProvider
        bool IResultsProvider.GetResults(LcClashReportResultSelector results)
        {
            // Only when column filtering is active are the visible leaf GUIDs given; returning
            // false means no result subset is supplied.
            if (m_vm.IsColumnFiltering)
            {
                if (DataGrid_Results?.View?.Nodes != null)
                {
                    // Nodes with no ClashIssueVM item give null here and are skipped.
                    foreach (var issue in DataGrid_Results.View.Nodes
                        .Select(n => FromTreeNode(n))
                        .Where(i => i != null))
                    {
                        results.AddGuid(issue.Guid);
                    }
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        #endregion IResultsProvider

        void UpdateFilteringCount(ClashTestVM _)
        {
            if (DataGrid_Results.View != null && m_vm.Results != null)
            {

                var displayedCount = DataGrid_Results.View.Nodes.Count;
                var allCount = m_vm.Results.Count();

                // Might have just removed an item
                if (displayedCount > allCount)
                {
                    displayedCount = allCount;
                }
                m_ui_service.SetCurrentFilteringStats(totalCount: allCount, filteredCount: displayedCount);
            }
            else
            {
                // No data - reset the filtering synopsis to zero
                m_ui_service.SetCurrentFilteringStats(totalCount: 0, filteredCount: 0);
            }
            // Might have updated the current test, so make sure we're updating the filter stats
            m_vm.RefreshFilterStatus();
        }

        readonly ResultsTabVM m_vm;
        readonly EventDeduplication m_update_filtering;
        readonly EventDeduplication m_update_sorting;
        readonly IUIService m_ui_service;
        readonly IClashService m_clash_service;
        readonly IEventAggregator m_event_aggregator;
    }
}
