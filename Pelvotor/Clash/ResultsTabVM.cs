using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.ColumnChooser;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Interface;
using ICommand = System.Windows.Input.ICommand;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Roamer.UI;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.TreeGrid;
using Document = Autodesk.Pelvotor.Api.Document;
using Lockable = Autodesk.Pelvotor.Gui.Utilities.Lockable;
using GroupItem = Autodesk.Pelvotor.Api.GroupItem;

namespace Autodesk.Pelvotor.Clash
{
    /// <summary>
    /// The class that holds the clash results tab.
    /// This abstraction is the main entry point for doing most UI related operations.  It is compatible with Syncfusions DataBinding.
    /// </summary>
    public class ResultsTabVM : ClashBaseVM, IActiveAware
    {
        #region Columns

        // The list of grid columns. This is a list of all columns in the collection. To access the actual visible columns you can iterate over this column and test column.IsHidden flag.
        private TreeGridColumns m_display_columns;

        /// <summary>
        /// This method must be called when constructing this class. This method should only be called once.   The display columns are a fixed collection of column objects that should never be removed from, or added to
        /// Hiding and showinf columns is done by manipulating their existing column object.   Syncfusion columns have a IsHidden flag that determines whether a column is visible or not.
        /// Column Widths are user adjustable.
        /// Columns are serialysed to the user settings file.   
        /// </summary>
        public void SetColumns(TreeGridColumns display_columns)
        {
            m_display_columns = display_columns;
            InitColumns();
        }

        /// <summary>
        /// Overrides that determine IsHidden state of a column
        /// </summary>
        private Dictionary<string, ColumnVisOverride> m_column_vis_overrides;

        private void InitColumns()
        {
            // A failed load resets the options to their defaults and loads again. The second
            // result is not checked.
            if (!LoadColumnsFromOptions())
            {
                ResultsTabOptions.ResetToDefaults();
                LoadColumnsFromOptions();
            }

            // Each override shows or hides its column according to model content or enabled
            // features, while still keeping the visibility the user asked for.
            m_column_vis_overrides = new List<ColumnVisOverride>
            {
                new ResultsColumnVisOverride(ColumnMappingNames.GridLevel, () => ModelHasGridsAndLevels),
                new ResultsColumnVisOverride(ColumnMappingNames.GridIntersection, () => ModelHasGridsAndLevels),
                new ResultsColumnVisOverride(ColumnMappingNames.IssueExtras, HasIssueExtras),
                new ResultsColumnVisOverride(ColumnMappingNames.ChildCount, HasChildren),
                new ResultsColumnVisOverride(ColumnMappingNames.ResolvedBy, () => VersionFeatures.IsEnabled(Feature.ClashResolved)),
                new ResultsColumnVisOverride(ColumnMappingNames.ResolvedTime, () => VersionFeatures.IsEnabled(Feature.ClashResolved)),
                new ResultsColumnVisOverride(ColumnMappingNames.Priority, () => VersionFeatures.IsEnabled(Feature.ClashResolved))
            }.ToDictionary(o => o.Key);

            RebuildCurrentDisplayColumns();
        }

        private bool HasIssueExtras()
        {
            return Results != null && Results.Cast<ClashIssueVM>().Any(i => i.HasIssueData);
        }

        private bool HasChildren()
        {
            return Results != null && Results.Cast<ClashIssueVM>().Any(i => i.Children.Any());
        }

        private void SaveColumnPreferences()
        {
            for (var i = 0; i < m_display_columns.Count; ++i)
            {
                var col = m_display_columns[i];
                bool visible = !col.IsHidden;

                // For overridden columns, IsHidden may be forced by the model state, so the user's
                // own choice stored in the override is saved instead.
                if (m_column_vis_overrides.ContainsKey(col.MappingName))
                {
                    // We want our overrides to reflect the users saved config
                    visible = m_column_vis_overrides[col.MappingName].IsVisible;
                }
                // The position is written 1-based as i + 1, following the existing comment.
                ResultsTabOptions.SetColumnState(col.MappingName, col.Width, i + 1, visible); // the plus one, because the first column is hardcoded as the name always.
            }
        }

        private void RebuildCurrentDisplayColumns()
        {
            if (m_display_columns == null)
                return;

            foreach (var col_def in m_column_vis_overrides.Values)
            {
                // Columns whose override is not valid are always hidden, whatever the user chose.
                // Valid ones follow the stored choice.
                if (col_def.GetIsValid())
                {
                    m_display_columns[col_def.Key].IsHidden = !(col_def.IsVisible);
                    continue;
                }

                m_display_columns[col_def.Key].IsHidden = true;
            }
        }

        private bool LoadColumnsFromOptions()
        {
            // Apply the loaded state to the column descriptions.
            var display_columns = m_display_columns;

            // Sort them by the desired position.
            var ordered_columns = new SortedDictionary<int, TreeGridColumn>();
            foreach (TreeGridColumn col in display_columns)
            {
                string const_id = col.MappingName;
                string lower_id = const_id.ToLowerInvariant();
                col.HeaderText = ClashDockPane.GetLocalisedString($"clash_result_grid_{lower_id}");
                col.Width = ResultsTabOptions.GetColumnWidth(const_id);
                col.IsHidden = !ResultsTabOptions.GetColumnVisible(const_id);
                int position = ResultsTabOptions.GetColumnPosition(const_id);
                try
                {
                    ordered_columns.Add(position, col);
                }
                catch
                {
                    return false;
                }
            }

            // Ensure the name column is first. This is a deliberate UI decision to assist users presentation of the grid having a consistent name column first.
            if (ordered_columns.First().Value.MappingName != ColumnMappingNames.Name)
            {
                var name_column_entry = ordered_columns.Where(c => c.Value.MappingName == ColumnMappingNames.Name).FirstOrDefault();
                // A missing name column is treated as a corrupt configuration and triggers a
                // reset, just as a duplicate position does.
                if (name_column_entry.Value == null)
                {
                    return false;
                }
                ordered_columns.Remove(name_column_entry.Key);
                // The name column gets a key one below the current minimum, which places it first.
                // For example, if the other keys start at 2, the name column gets 1.
                var new_key = ordered_columns.First().Key - 1;
                ordered_columns.Add(new_key, name_column_entry.Value);
            }

            // And add them to our columns.
            var sorted_columns = ordered_columns.Values.ToList();
            // Writes the columns back in sorted order. This assumes the options yield one position
            // for every column.
            for (int i = 0; i < sorted_columns.Count; ++i)
                m_display_columns[i] = sorted_columns[i];
            return true;
        }

        private List<Column> GetColumnList()
        {
            var list = new List<Column>();
            // The first column is excluded, so the chooser only lists the columns that can be
            // moved.
            foreach (var col in m_display_columns.Skip(1)) //Skip the group column
            {
                // We want to vertically align these values with the actual column values in the grid.
                // There is an inconsistency here between IsHidden and Visibility.  We are using IsHidden (Syncfusion made the property) whilst the interface expects a WPF Visibility property.
                // We use the override values to check whether the state is manipulated and what the true state actually is.
                bool visible = !col.IsHidden;
                bool is_disabled = false;
                if (m_column_vis_overrides.TryGetValue(col.MappingName, out var col_def))
                {
                    visible = col_def.IsVisible;
                    // Columns whose condition is not met show up as disabled in the chooser.
                    is_disabled = !col_def.GetIsValid();
                }
                list.Add(new Column(col.MappingName, col.HeaderText, visible, is_disabled));
            }
            return list;
        }

        private void CustomizeColumns()
        {
            // The auto-hide pane is locked so the modal dialog does not collapse it. It is
            // unlocked only if this call locked it.
            var is_locked = NWForm.ApplicationMainWnd.LockAutoHideWindow(ClashDockPane.PluginId);

            var column_chooser = new ColumnChooserDialogVM(
                GetColumnList(),
                new[]
                {
                    "dlg_Clash_Results_ColumnChooser_MoveUp_Btn",
                    "dlg_Clash_Results_ColumnChooser_MoveDown_Btn",
                    "dlg_Clash_Results_ColumnChooser_ShowAll_Btn",
                    "dlg_Clash_Results_ColumnChooser_HideAll_Btn",
                    "dlg_Clash_Results_ColumnChooser_OK_Btn",
                    "dlg_Clash_Results_ColumnChooser_Cancel_Btn"
                }, null);

            bool? dialog_result = ColumnChooserDialogVM.ShowDialog(column_chooser, column_chooser, ClashDockPane.GetLocalisedString("clash_column_chooser_title"), "dlg_Clash_Results_ColumnChooser", true);
            if (dialog_result == true)
            {
                var sorted_columns = column_chooser.Columns.ToList().Select(col =>
                {
                    var display_column = m_display_columns.First(x => x.MappingName == col.Id);
                    // Columns with an override keep their chosen visibility in the override.
                    if (m_column_vis_overrides.ContainsKey(display_column.MappingName))
                        m_column_vis_overrides[display_column.MappingName].IsVisible = col.Visible;
                    else
                        display_column.IsHidden = !col.Visible;
                    return display_column;
                }).ToList();

                for (int i = 0; i < sorted_columns.Count; ++i)
                {
                    // The chooser's order is written from index 1, which leaves the first column
                    // fixed.
                    m_display_columns[i + 1] = sorted_columns[i];
                }

                RebuildCurrentDisplayColumns();
            }

            if (is_locked)
                NWForm.ApplicationMainWnd.UnlockAutoHideWindow(ClashDockPane.PluginId);
        }

        #endregion //Columns

        #region Commands

        public ICommand AddGroupItemCommand { get; private set; }
        public ICommand CustomizeColumnsCommand { get; private set; }
        public ICommand ExpandStateChangedCommand { get; set; }
        public ICommand AddCommentCommand { get; set; }
        public ICommand GroupItemsCommand { get; set; }
        public ICommand RemoveFromGroupCommand { get; set; }
        public ICommand ExplodeGroupCommand { get; set; }
        public ICommand DeleteEmptyGroupsCommand { get; set; }
        public ICommand UnassignCommand { get; set; }
        public ICommand CopyNameCellCommand { get; set; }
        public ICommand PasteNameCellCommand { get; set; }

        public ICommand StatusChangedCommand { get; set; }
        public ICommand SortColumnCommand { get; set; }
        public ICommand ResetColumnsCommand { get; set; }
        public ICommand FilterByCurrentStatusCommand { get; set; }
        public ICommand FilterByCurrentAssignedToCommand { get; set; }
        public ICommand FilterByCurrentLevelCommand { get; set; }
        public ICommand RemoveFiltersCommand { get; set; }
        public ICommand SortByProximityCommand { get; set; }

        //Viewpoint Commands
        public ICommand SaveCurrentViewpointCommand { get; set; }
        public ICommand LoadCurrentViewpointCommand { get; set; }
        public ICommand FocusOnClashCommand { get; set; }
        public ICommand DeleteCurrentViewpointCommand { get; set; }
        public ICommand DeleteAllViewpointsCommand { get; set; }

        private readonly List<DelegateCommandBase> m_commands = new List<DelegateCommandBase>(); //DelegateCommand<T> is DelegateCommandBase

        private void InitCommands()
        {
            AddGroupItemCommand = new DelegateCommand(AddGroup);
            // Set the command handlers to be those supplied.
            CustomizeColumnsCommand = CreateCommandForUpdates(CustomizeColumns, HasResults);
            AddCommentCommand = CreateCommandForUpdates(AddComment, () => HasSingleSelection);
            GroupItemsCommand = CreateCommandForUpdates(MoveSelectionToGroup, CanGroupItems);
            RemoveFromGroupCommand = CreateCommandForUpdates(RemoveSelectionFromGroup, CanRemoveFromGroup);
            ExplodeGroupCommand = CreateCommandForUpdates(ExplodeGroup, CanExplodeGroup);
            DeleteEmptyGroupsCommand = CreateCommandForUpdates(DeleteEmptyGroups, CanDeleteEmptyGroups);
            UnassignCommand = CreateCommandForUpdates(UnassignSelected, CanUnassignSelected);
            CopyNameCellCommand = CreateCommandForUpdates(CopyNameCell, HasCurrentSelection);
            PasteNameCellCommand = CreateCommandForUpdates(PasteCurrentCell, HasCurrentSelection);
            StatusChangedCommand = new DelegateCommand<ClashResultStatus?>(ChangeStatusOnSelection);
            SortColumnCommand = new DelegateCommand<ColumnSortInfo>(SortColumn);
            ResetColumnsCommand = new DelegateCommand(ResetColumns);
            FilterByCurrentStatusCommand = CreateCommandForUpdates(SetStatusQuickFilter, () => CurrentContextItem != null);
            FilterByCurrentAssignedToCommand = CreateCommandForUpdates(SetAssignedToQuickFilter, AssignedIsNotVaries);
            FilterByCurrentLevelCommand = CreateCommandForUpdates(SetLevelQuickFilter, () => CurrentContextItem != null);
            RemoveFiltersCommand = new DelegateCommand(RemoveColumnFilters);
            SortByProximityCommand = CreateCommandForUpdates(SortByProximity, () => CurrentContextItem != null);
            // Disabled while the view is animating, so a moving camera is not saved.
            SaveCurrentViewpointCommand = CreateCommandForUpdates(SaveCurrentResultView, () => !Service.IsAnimating && HasCurrentSelection() && !GetValidSelectedItems().Skip(1).Any());
            // Load needs exactly one valid selected item that has a viewpoint. Skip(1).Any() is a
            // cheap test for more than one.
            LoadCurrentViewpointCommand = CreateCommandForUpdates(LoadCurrentResultView, () => HasCurrentSelection() && !GetValidSelectedItems().Skip(1).Any() && GetValidSelectedItems().First().HasViewpoint);
            FocusOnClashCommand = CreateCommandForUpdates(Service.FocusOnCurrentClash, () => UIService.CurrentIssue != null);
            DeleteCurrentViewpointCommand = CreateCommandForUpdates(DeleteSelectedSavedViewpoints, () => GetValidSelectedItems().Any(vm => vm.ApiResult.HasSavedViewpoint));
            // Enabled when there is zero or one valid selected item.
            DeleteAllViewpointsCommand = CreateCommandForUpdates(DeleteAllSavedViewpoints, () => !GetValidSelectedItems().Skip(1).Any());
        }

        private bool ConfirmDeleteRedlines()
        {
            return NWMessageBox.Show(
                ClashDockPane.GetLocalisedString("lcodpclash_confirm_delete_redlines"),
                DialogButtons.YesNo) == NWDialogResult.Yes;
        }

        private void LoadCurrentResultView()
        {
            if (UIService.CurrentIssue == null)
                return;

            Service.LoadCurrentResultView();
        }

        private void SaveCurrentResultView()
        {
            // Nothing is saved when no issue is current, or when a viewpoint exists and the view
            // has not changed since it was loaded.
            if (UIService.CurrentIssue == null || (!Service.ViewChangedSinceLoaded() && UIService.CurrentIssue.HasViewpoint))
                return;

            // Saving over a viewpoint discards its redlines, so the user must confirm first.
            if (UIService.CurrentIssue.ApiResult.HasRedlines)
            {
                if (!ConfirmDeleteRedlines())
                    return;
            }

            Service.ForceSaveCurrentResultView();
        }

        private void DeleteSelectedSavedViewpoints()
        {
            var items = GetValidSelectedItems().ToList();
            if (!items.Any())
                return;

            var apiItems =
            (
                from x in items
                from y in
                    x.IsGroup ?
                    (IEnumerable<SavedItem>) ((GroupItem) x.ApiResult).Children :
                    x.ApiItem.AsEnumerable()
                select y
            ).ToList();

            // A single confirmation covers the whole batch. Declining cancels the deletion of
            // every item.
            if (apiItems.Any(x => ((IClashResult) x).HasRedlines))
                if (!ConfirmDeleteRedlines())
                    return;

            const string transaction_name = "delete_saved_viewpoint_transaction";
            var transaction_string = ClashDockPane.GetLocalisedString(transaction_name);
            using (Service.Tests.RunOperation(IsOverItemThreshold(items), false))
            using (Transaction t = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_string))
            {
                foreach (var item in items)
                {
                    Service.DeleteResultView(item.ApiItem);
                }
                t.Commit();
            }
        }

        /// <summary>
        /// Delete all saved viewpoints connected
        /// to all clash issues in the active clash test.
        /// </summary>
        public void DeleteAllSavedViewpoints()
        {
            if (UIService.CurrentTest == null)
                return;

            var apiItems =
            (
                from x in ((GroupItem) UIService.CurrentTest.ApiTest).Children
                from y in
                    x.IsGroup ?
                        (IEnumerable<SavedItem>) ((GroupItem) x).Children :
                        x.AsEnumerable()
                select y
            ).ToList();
            if (apiItems.Any(x => ((IClashResult) x).HasRedlines))
                if (!ConfirmDeleteRedlines())
                    return;

            var transaction_name = ClashDockPane.GetLocalisedString("delete_all_saved_viewpoints_transaction");
            using (Transaction t = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
            using (Service.Tests.RunOperation(IsOverItemThreshold(UIService.CurrentTest.Children), false))
            {
                Service.DeleteAllResultViews();
                t.Commit();
            }
        }

        private void SortByProximity()
        {
            SortColumn(new ColumnSortInfo
            {
                MappingName = ColumnMappingNames.Center
            });
        }

        private bool AssignedIsNotVaries()
        {
            return CurrentContextItem != null && !CurrentContextItem.ApiResult.AssignedToVaries;
        }

        private void RemoveColumnFilters()
        {
            if (m_display_columns == null)
                return;

            foreach (var c in m_display_columns)
            {
                if (c.FilterPredicates.Any())
                    c.FilterPredicates.Clear();
            }
            RefreshFilterStatus();
        }

        /// <summary>
        /// Recalculates the filter string for column filtering, and updates the data sources.
        /// </summary>
        public void RefreshFilterStatus()
        {
            var filtered_cols = m_display_columns
                .Where(c => c.FilterPredicates.Any())
                .Select(c => c.HeaderText)
                .ToList();
            var filtered_cols_description = string.Join(", ", filtered_cols);
            if (UIService != null) UIService.ColumnFilterDisplayString = filtered_cols_description;
            OnPropertyChanged("IsFiltering");
            OnPropertyChanged("IsColumnFiltering");
            OnPropertyChanged("FilterDisplayString");
        }

        private void SetStatusQuickFilter()
        {
            var status_column = m_display_columns[ColumnMappingNames.Status];
            status_column.FilterPredicates.Clear();
            status_column.FilterPredicates.Add(new FilterPredicate
            {
                FilterType = FilterType.Equals,
                FilterValue = CurrentContextItem.Status,
                IsCaseSensitive = true
            });
            RefreshFilterStatus();
        }

        private void SetAssignedToQuickFilter()
        {
            var assigned_to_column = m_display_columns[ColumnMappingNames.AssignedTo];
            assigned_to_column.FilterPredicates.Clear();
            assigned_to_column.FilterPredicates.Add(new FilterPredicate
            {
                FilterType = FilterType.Equals,
                FilterValue = CurrentContextItem.AssignedTo,
                IsCaseSensitive = true
            });
            RefreshFilterStatus();
        }

        private void SetLevelQuickFilter()
        {
            var level_column = m_display_columns[ColumnMappingNames.GridLevel];
            level_column.FilterPredicates.Clear();
            level_column.FilterPredicates.Add(new FilterPredicate
            {
                FilterType = FilterType.Equals,
                FilterValue = CurrentContextItem.GridLevel,
                IsCaseSensitive = true
            });
            RefreshFilterStatus();
        }

        #endregion //Commands

        #region Data

        /// <summary>
        /// Test to see if the issues are being filtered
        /// </summary>
        public bool IsFiltering => UIService.IsFiltering || IsColumnFiltering;

        public bool IsColumnFiltering => m_display_columns.Any(col => col.FilterPredicates.Any());

        /// <summary>
        /// Returns the selected items that are still registered, not filtered out and not hidden inside a collapsed group.
        /// </summary>
        internal IEnumerable<ClashIssueVM> GetValidSelectedItems()
        {
            // While UpdateCommandsEx is raising CanExecute and property notifications, every query
            // reuses one snapshot of the selection. This avoids re-filtering the selection for
            // each command and enumerating it while it changes.
            if (m_validated_selection_for_command_update != null)
                return m_validated_selection_for_command_update;

            if (SelectedItems == null)
                return new List<ClashIssueVM>();
            // An item counts as valid only if it is registered, passes the filter, and is either
            // top-level or inside an expanded group. UpdateSelectedItems applies the same rule.
            return SelectedItems.Cast<ClashIssueVM>().Where(x => !x.IsDeregistered && !UIService.IsFilteredOut(x) && (x.ParentGroup == null || x.ParentGroup.IsExpanded));
        }

        #endregion //Data

        #region Event Handlers

        private void ResetColumns()
        {
            ResultsTabOptions.ResetToDefaults();
            InitColumns();
        }

        private bool CanGroupItems()
        {
            return CanGroupItems(GetValidSelectedItems());
        }

        internal static bool CanGroupItems(IEnumerable<object> items)
        {
            var list = items.ToList();
            return list.Any() && !list.OfType<ClashIssueVM>().Any(x => x.IsGroup);
        }

        private bool CanRemoveFromGroup()
        {
            return AreAllGroupedResults(GetValidSelectedItems());
        }

        internal static bool AreAllGroupedResults(IEnumerable<ClashIssueVM> items)
        {
            var list = items.ToList();
            if (!list.Any())
                return false;
            if (list.Any(x => x.IsGroup))
                return false;
            if (list.Any(x => !x.IsGroup && x.ParentGroup == null)) //ungrouped results?
                return false;
            return true;
        }

        private bool CanExplodeGroup()
        {
            return GetValidSelectedItems().Any(x => x.IsGroup);
        }

        internal static bool AnyGroupsWithResults(IEnumerable<ClashIssueVM> items)
        {
            return items.Any(x => x.Children.Any());
        }

        private void SortColumn(ColumnSortInfo columnInfo)
        {
            m_event_aggregator.GetEvent<SortResultsColumnFired>().Publish(columnInfo);
        }

        private void ChangeStatusOnSelection(ClashResultStatus? status)
        {
            const string transaction_name = "changed_status_transaction";
            var transaction_string = ClashDockPane.GetLocalisedString(transaction_name);
            var selection = GetValidSelectedItems().ToList();
            // The raw API results are kept because status changes can rebuild the VM wrappers. The
            // fresh wrappers are then looked up again after the commit.
            var issues = selection.Select(x => x.ApiResult).ToList(); //collect direct references to the clash issues, these wont become null after changing the tests state
            using (Service.Tests.RunOperation(IsOverItemThreshold(selection)))
            using (Transaction transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_string))
            {
                foreach (var item in selection)
                {
                    // status is dereferenced without a null check, so the command parameter must
                    // carry a value.
                    item.InternalUpdateStatus(status.Value);
                }
                transaction.Commit();
            }
            selection = issues.Select(x => Service.Tests.FindIssueVmFromIssue(x)).ToList(); //retrieve our wrappers for the issues
            UpdateSelectedItems(selection);
        }       

        private ClashIssueVM SelectedItem { get; set; }
        public bool SelectionHasChildren => GetValidSelectedItems().Any(x => x.Children.Any());
        /// <summary>
        /// This is used by IsRenameEnabled, because it should only be enabled when only one issue is selected.
        /// </summary>
        public bool HasSingleSelection => GetValidSelectedItems().Take(2).Count() == 1;

        internal void UpdateSelectedItems(List<ClashIssueVM> selectedItems)
        {
            using (SelectedItems.PerformEdit())
            {
                SelectedItems.Clear();
                SelectedItems.AddRange(selectedItems.Where(x => !x.IsDeregistered && !UIService.IsFilteredOut(x) && (x.ParentGroup == null || x.ParentGroup.IsExpanded)));
            }
            UpdateCommands();
        }

        private void PasteCurrentCell()
        {
            //REF UI for the paste target so we can set the right item's name
            var vm = SelectedItem;
            if (vm == null)
            {
                return;
            }

            var text = ClipboardUtils.GetText();
            vm.Name = text;
        }

        private void CopyNameCell()
        {
            // Source item for our key command
            var vm = SelectedItem;
            if (vm == null)
            {
                return;
            }

            ClipboardUtils.SetText(vm.Name);
        }

        private void AddComment()
        {
            // Refresh the current comment to match the issue
            ClashCurrentIssue.RefreshComment();
            // Then ask the auxiliary window to load it
            Bridge.DisplayAddCommentDialog();
        }

        private void ExecuteAction(string pluginId)
        {
            if (SelectedItems.Any())
            {
                // The plugin is resolved by id on every call. If it cannot be loaded, nothing
                // happens.
                if (Autodesk.Pelvotor.Api.Application.Plugins.PluginRecords.FirstOrDefault(x => x.Id == pluginId) is ClashResultActionPluginRecord pr && pr.TryLoadPlugin() is ClashResultActionPlugin action)
                {
                    action.BeginExecute();
                    foreach (var vm in GetValidSelectedItems())
                    {
                        action.ExecuteAction(vm.ApiItem);
                    }
                    action.EndExecute();
                }
            }
        }

        private bool CanExecuteAction(string pluginId)
        {
            if (!SelectedItems.Any())
            {
                return false;
            }

            if (Autodesk.Pelvotor.Api.Application.Plugins.PluginRecords.FirstOrDefault(x => x.Id == pluginId) is ClashResultActionPluginRecord pr
                && pr.TryLoadPlugin() is ClashResultActionPlugin action)
            {
                if (!action.SupportsMultipleItems())
                {
                    // Actions that do not support several items are disabled when two or more
                    // items are selected. This count includes items that are not valid.
                    if (SelectedItems.AtLeast(2))
                    {
                        return false;
                    }
                }

                foreach (var vm in GetValidSelectedItems())
                {
                    if (!action.CanExecute(vm.ApiItem))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        private bool HasCurrentSelection()
        {
            return GetValidSelectedItems().Any();
        }

        public bool HasSelectionWithAtleastOneIssue
        {
            get
            {
                if (!GetValidSelectedItems().Any())
                    return false;

                if (GetValidSelectedItems().Where(x => !x.IsGroup).Any())
                    return true;
                if (GetValidSelectedItems().SelectMany(x => x.Children).Any())
                    return true;
                return false;
            }
        }

        #endregion //Event Handlers

        #region Assign-To

        public AssignToVM AssignDialog { get; }

        public void UnassignSelected()
        {
            const string transaction_name = "unassigned_transaction";
            var transaction_string = ClashDockPane.GetLocalisedString(transaction_name);
            var selection = GetValidSelectedItems().ToList();
            // Same reason as for status changes: the wrappers are found again from the API results
            // once the unassign has been committed.
            var issues = GetValidSelectedItems().Select(x => x.ApiResult).ToList(); //collect direct references to the clash issues, these wont become null after changing the tests state
            using (Service.Tests.RunOperation(IsOverItemThreshold(selection)))
            using (Transaction transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_string))
            {
                foreach (var item in selection)
                {
                    item.Unassign();
                }
                transaction.Commit();
            }

            UpdateSelectedItems(issues.Select(x => Service.Tests.FindIssueVmFromIssue(x)).ToList());
        }

        public bool CanUnassignSelected()
        {
            // A group whose assignees vary counts as assigned, so it can still be unassigned.
            return UIService.CurrentTest != null && (GetValidSelectedItems()).Any(x => (x.IsGroup && x.ApiResult.AssignedToVaries) || x.ApiResult.AssignedTo.Assigned);
        }

        #endregion

        #region Drag N Drop

        // Later when we move the selection, we need to preserve their order
        public void MoveSelectionToDroppedIndex(ClashIssueVM issue_vm, List<ClashIssueVM> selection, bool insert_above)
        {
            // Confirm selection doesn't contain the target, preventing recursion.
            if (selection.Contains(issue_vm))
                return;

            List<ClashIssueVM> new_selection = null;

            // The guard keeps CurrentIssueChanged from resetting the selection part-way through
            // the move.
            using (CurrentIssueReentrancyGuard.Lock())
            {
                // A null target means a drop below all rows, so the items are appended to the test
                // root.
                if (issue_vm == null)
                {
                    // Dropping on the invisible root item, insert to end of main group
                    GroupItem node = ClashCurrentIssue.CurrentTest;
                    new_selection = InsertSelectionIntoTarget(node.Children.Count, node, selection);
                }
                else if (issue_vm.IsGroup)
                {
                    // Dropping onto a group - add it as the first child of the nominated group.
                    // Set the group to expanded if its been added to.
                    // Make sure if its a closed group, we keep it that way after being added to group.
                    var node = issue_vm.ApiItem as GroupItem;
                    bool no_initial_children = true;
                    // Remembers whether the group was empty before the drop, so it can be left
                    // collapsed afterwards.
                    if (issue_vm.Children.Any())
                        no_initial_children = false;

                    new_selection = InsertSelectionIntoTarget(0, node, selection);
                    // The group's VM is looked up again after the move, because the insert can
                    // replace the wrapper.
                    issue_vm = Service.Tests.FindIssueVmFromIssue(node as IClashResult);
                    if (no_initial_children)
                    {
                        issue_vm.IsExpanded = false;
                    }

                    // If the group stays collapsed, the moved items are hidden, so the group
                    // itself becomes current and selected instead.
                    if (!issue_vm.IsExpanded)
                    {
                        UIService.SetCurrentIssue(issue_vm);
                        UpdateSelectedItems(issue_vm.AsEnumerable().ToList());
                    }
                }
                else // same level, non-container.  Find its parent and insert it into the same index, with an offset for position if setting below.
                {
                    var issue = issue_vm.ApiItem;
                    if (issue_vm.ParentGroup == null)
                    {
                        GroupItem node = ClashCurrentIssue.CurrentTest;
                        int target_index = node.Children.IndexOf(issue);
                        // When dropping below the target, the insert goes one past its index.
                        if (!insert_above)
                            target_index++;

                        new_selection = InsertSelectionIntoTarget(target_index, node, selection);
                    }
                    else
                    {
                        var node = issue_vm.ParentGroup.ApiItem as GroupItem;
                        int target_index = node.Children.IndexOf(issue);
                        if (!insert_above)
                            target_index++;

                        new_selection = InsertSelectionIntoTarget(target_index, node, selection);
                    }
                }

                if (new_selection != null && new_selection.Any())
                {
                    UpdateSelectedItems(new_selection);
                }
            }
        }

        private List<ClashIssueVM> InsertSelectionIntoTarget(int target_index, GroupItem newParent, List<ClashIssueVM> selection)
        {
            // Remote the target node from the moved items if it exists, to avoid recursion.
            var safe_selection = selection.Where(x => (!(newParent is ClashResultGroup) || !x.IsGroup)).Select(x => x).ToList();

            if (!safe_selection.Any())
                return null;

            // We determine our return value here.
            var new_selection = new List<IClashResult>();

            // Do the move operation.
            const string transaction_name = "dragged_issues_transaction";
            var transaction_string = ClashDockPane.GetLocalisedString(transaction_name);
            using (Service.Tests.RunOperation(IsOverItemThreshold(safe_selection)))
            using (Transaction transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_string))
            {
                // Items are moved last-first so each insert at the same target index pushes the
                // earlier ones down. The moved items therefore end up in their original relative
                // order once new_selection is reversed below.
                for (var i = safe_selection.Count - 1; i >= 0; --i)
                {
                    // A group cannot be moved into itself.
                    if (safe_selection[i].ApiItem == newParent)
                        continue;

                    SavedItem current_issue = safe_selection[i].ApiItem;
                    GroupItem group = current_issue.Parent;
                    var dragged_index = group.Children.IndexOf(current_issue);

                    // Block our change in target index conditional on parents and index checks
                    if (dragged_index < target_index)
                    {
                        if (group == newParent)
                        {
                            target_index--;
                        }
                    }
                    // After that adjustment, the item already sits at the target, so the move is
                    // skipped. Its identity is still recorded so the selection is kept.
                    if (newParent == group && dragged_index == target_index)
                    {
                        new_selection.Add(newParent.Children[target_index] as IClashResult);
                        continue;
                    }
                    // Hence this insert calulation stabilises items that appear in the same group inserting in the same place in reverse order.
                    // It however also breaks the case when the dragged index is lowered when the source and target groups are the same.
                    // Once the target index is shifted left after a lower index item being dragged from the same group, its position cannot be stabilised without
                    // more information about which items are dragged even if target == dragged index.

                    // The solution is to block index alteration if the group isnt in the same group, and the drag index is greater than the desired target index.
                    Service.TestsMove(group, dragged_index, newParent, target_index);
                    new_selection.Add(newParent.Children[target_index] as IClashResult);
                }

                transaction.Commit();
            }
            // We need to reverse the item order because we're adding each item in reverse order to stabilise order.
            new_selection.Reverse();
            // The VM lookups happen after the commit because the API items have been moved and the
            // old wrappers may no longer match them.
            return new_selection.Select(x => Service.Tests.FindIssueVmFromIssue(x)).ToList();
        }

        private void OnCollapsingGroup(ClashIssueVM group)
        {
            if (group == null)
                return;
            // Only results directly inside this group are deselected. Nested groups are left
            // alone.
            var selection_in_group =
                from x in SelectedItems.ToList().OfType<ClashIssueVM>()
                where !x.IsGroup && x.ParentGroup == @group
                select x;

            // Ensure any selection inside this group is deselected, so that on the collapse new actions wont effect the stuff that should be collapsed.
            ForceDeselection(selection_in_group);
        }
        #endregion
        #region Models and Properties
        private ClashIssueVM m_current_context_item = null;
        public ClashIssueVM CurrentContextItem
        {
            get => m_current_context_item;
            set
            {
                m_current_context_item = value;
                // Context menu summoner changes item preview
                if (value != null && GetValidSelectedItems().Count() == 1 && CurrentContextItem != UIService.CurrentIssue)
                {
                    UIService.SetCurrentIssue(CurrentContextItem);
                }
                // Then context menu item is summoned
                OnPropertyChanged("CurrentContextItem");
                OnPropertyChanged("IsRenameEnabled");
                OnPropertyChanged("IsCollapseEnabled");
                OnPropertyChanged("IsExpandEnabled");
                OnPropertyChanged("IsCollapseOrExpandEnabled");
                OnPropertyChanged("IsAssignEnabled");
                OnPropertyChanged("IsDefaultAssignEnabled");
                OnPropertyChanged("ActionsEnabled");
            }
        }

        public bool IsRenameEnabled => HasSingleSelection && CurrentContextItem != null;
        public Visibility IsCollapseOrExpandEnabled => CurrentContextItem == null || !GetValidSelectedItems().Any(vm => vm.Children.Any()) ? Visibility.Collapsed : Visibility.Visible;
        public Visibility IsCollapseEnabled => CurrentContextItem == null || !GetValidSelectedItems().Any(vm => vm.IsExpanded && vm.Children.Any()) ? Visibility.Collapsed : Visibility.Visible;
        public Visibility IsExpandEnabled => CurrentContextItem == null || !GetValidSelectedItems().Any(vm => !vm.IsExpanded && vm.Children.Any()) ? Visibility.Collapsed : Visibility.Visible;
        public bool IsAssignEnabled => HasSelectionWithAtleastOneIssue && CurrentContextItem != null;

        public bool IsDefaultAssignEnabled
        {
            get
            {
                return IsAssignEnabled && UIService.CurrentTest.DefaultAssignee != null && UIService.CurrentTest.DefaultAssignee.Assigned;
            }
        }

        public bool ModelHasGridsAndLevels => Service.ModelHasGridsAndLevels;

        private ICommand CreateCommandForUpdates(Action run, Func<bool> canRun)
        {
            var command = new DelegateCommand(run, canRun);
            m_commands.Add(command);
            return command;
        }

        private readonly EventDeduplication m_update_commands;

        private readonly IEventAggregator m_event_aggregator;

        internal void UpdateCommands()
        {
            // Avoid API calls in rapidly repeating methods,
            // such as filtering, which happens so frequently as to lock lorravex's UI out of its API when there are a lot of items.
            m_update_commands.Trigger(this, EventArgs.Empty);
        }

        private List<ClashIssueVM> m_validated_selection_for_command_update = null;

        private void UpdateCommandsEx()
        {
            // A non-null snapshot means an update is already running, so re-entrant calls return
            // immediately.
            if (m_validated_selection_for_command_update != null)
                return;

            m_validated_selection_for_command_update = GetValidSelectedItems().ToList(); //fetch the valid items in the selection, this prevents list enumeration issues in stuff like binding
            OnPropertyChanged("SelectionHasChildren");
            OnPropertyChanged("HasSingleSelection");
            OnPropertyChanged("IsRenameEnabled");
            OnPropertyChanged("IsExpandEnabled");
            OnPropertyChanged("IsCollapseEnabled");
            OnPropertyChanged("IsCollapseOrExpandEnabled");
            OnPropertyChanged("IsAssignEnabled");
            OnPropertyChanged("IsDefaultAssignEnabled");
            OnPropertyChanged("HasSelectionWithAtleastOneIssue");
            m_commands.ForEach(x => x.RaiseCanExecuteChanged());
            // The snapshot must be cleared at the end, or later queries would keep seeing this
            // stale selection.
            m_validated_selection_for_command_update = null;
        }

        private bool HasCurrentTest()
        {
            return UIService.CurrentTest != null;
        }

        private bool HasCurrentIssue()
        {
            return UIService.CurrentIssue != null;
        }

        private bool HasResults()
        {
            return UIService.CurrentTest != null && UIService.CurrentTest.Children != null && UIService.CurrentTest.Children.Count > 0;
        }

        private void AddGroup()
        {
            // Ends any pending name edit first, so the rename is not lost or applied to the wrong
            // row once the tree changes.
            m_event_aggregator.GetEvent<EndCellEdit>().Publish("Name"); //force end edit

            const string new_group_name_string_name = "new_group_name";
            const string add_group_action_transaction_name = "add_group_action_transaction";
            var group_name = ClashDockPane.GetLocalisedString(new_group_name_string_name);
            var transaction_string = ClashDockPane.GetLocalisedString(add_group_action_transaction_name);
            var target_index = 0;

            using (Service.Tests.RunOperation(IsOverItemThreshold(GetValidSelectedItems().ToList())))
            using (Transaction transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_string))
            {
                
                // The selection index decides where the new group goes. The same index is then
                // used to make the new group current after the commit.
                target_index = UIService.GetSelectionIndex();

                var new_group = new ClashResultGroup { DisplayName = group_name };
                new_group.MakeDisplayNameUnique(UIService.CurrentTest.ApiTest);

                //create new group and insert it in the position of the selected item
                InsertNewGroup(new_group, target_index);
                transaction.Commit();
            }
            
            UIService.SetCurrentIssueUsingIndex(target_index);
            // Starts a name edit on the new group, which the previous line made current.
            m_event_aggregator.GetEvent<StartCellEdit>().Publish("Name"); 
        }

        private void RemoveSelectionFromGroup()
        {
            // Remove the item from its parent group to the root group. Later may need to insert them at specific indicies.
            var target_index = UIService.GetSelectionIndex();
            var root_group = UIService.CurrentTest;
            // Source our selected items but then reverse them so that moving them back in order of selection retains sequence
            var issues = GetValidSelectedItems().Reverse().ToList();
            var new_selection = new List<IClashResult>();

            ClashIssueVM last_item = null;

            const string transaction_name = "remove_from_group_action_transaction";
            var transaction_string = ClashDockPane.GetLocalisedString(transaction_name);
            // All selection edits are batched inside PerformEdit, and the reentrancy guard
            // suppresses CurrentIssueChanged while the tree is mutated. The current issue is set
            // once afterwards, under its own lock.
            using (SelectedItems.PerformEdit()) // Prevents double firing of selection changed
            {
                using (CurrentIssueReentrancyGuard.Lock()) // Prevents double firing of CurrentIssueChanged
                {
                    using (Service.Tests.RunOperation(IsOverItemThreshold(issues)))
                    {
                        using (Transaction transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_string))
                        {
                            foreach (var issue_vm in issues)
                            {
                                var item = issue_vm.ApiItem;
                                var index = item.Parent.Children.IndexOf(item);
                                Service.TestsMove(item.Parent, index, root_group.ApiTest, target_index);
                                // After each move, the item that was just moved is the one at
                                // target_index in the root group.
                                new_selection.Add((root_group.ApiTest as GroupItem).Children[target_index] as IClashResult);
                            }

                            transaction.Commit();
                        }
                    }

                    SelectedItems.Clear();
                    new_selection.Reverse();
                }
                foreach (var clashIssueVM in new_selection.Select(x => Service.Tests.FindIssueVmFromIssue(x)))
                {
                    SelectedItems.Add(clashIssueVM);
                    last_item = clashIssueVM;
                }
            }
            // last_item is the bottom-most moved item, or null when nothing was selected.
            using (CurrentIssueReentrancyGuard.Lock())
            {
                UIService.SetCurrentIssue(last_item);
            }
        }

        /// <summary>
        /// Move Selection To Group command. Primarily accessible by the context menu.
        /// </summary>
        private void MoveSelectionToGroup()
        {
            var issues = GetValidSelectedItems().ToList();
            var group_name = ClashDockPane.GetLocalisedString("new_group_name");
            var transaction_string = ClashDockPane.GetLocalisedString("group_items_action_transaction");
            var target_index = 0;

            using (Service.Tests.RunOperation(IsOverItemThreshold(issues)))
            using (CurrentIssueReentrancyGuard.Lock())
            using (Transaction transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_string))
            {
                // The index is read inside the transaction, before any item is removed, so the new
                // group is inserted where the selection started.
                target_index = UIService.GetSelectionIndex();

                var new_group = new ClashResultGroup { DisplayName = group_name };
                new_group.MakeDisplayNameUnique(UIService.CurrentTest.ApiTest);

                foreach (var issue_vm in issues)
                {
                    if (issue_vm.IsDeregistered)
                        continue;

                    // Copy then remove instead of move is calculated to preserve item changes in Pelvotor better or a limitation of the current API. If switched the unneccessary propertychanged events will resurface.
                    var item = issue_vm.ApiItem;
                    // A copy is added to the new group and the original is removed, rather than
                    // moving it. Deregistered items are skipped because their API item is no
                    // longer valid.
                    new_group.Children.Add(item.CreateCopy());
                    Service.TestsRemove(item.Parent, item);
                }

                //create new group and insert it in the position of the selected item
                InsertNewGroup(new_group, target_index);
                transaction.Commit();
            }

            UIService.SetCurrentIssueUsingIndex(target_index);
            m_event_aggregator.GetEvent<ExpandCurrentItem>().Publish(null);
            m_event_aggregator.GetEvent<StartCellEdit>().Publish("Name"); 
        }

        private void ExplodeGroup()
        {
            var orignal_selection = GetValidSelectedItems().ToList();
            using (CurrentIssueReentrancyGuard.Lock())
            {
                // Remove the item from its parent group to the root group. Later may need to insert them at specific indicies.
                var root_group = UIService.CurrentTest;

                // Source our selected items but then reverse them so that moving them back in order of selection retains sequence
                var groups_selected = GetValidSelectedItems().Where(x => x.IsGroup).Reverse().ToList();
                var new_selection = new List<IClashResult>();

                const string transaction_name = "explode_group_action_transaction";
                var transaction_string = ClashDockPane.GetLocalisedString(transaction_name);

                using (Service.Tests.RunOperation(IsOverItemThreshold(groups_selected.SelectMany(x => x.Children).ToList())))
                using (Transaction transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_string))
                {
                    foreach (var gr in groups_selected)
                    {
                        var group = gr.ApiItem as GroupItem;
                        // The index is read before any child is moved, so every child lands at the
                        // group's old position ahead of it.
                        int target_index = (root_group.ApiTest as GroupItem).Children.IndexOf(group);

                        //Remove the child and move it to the 'newParent' without shifting order.
                        for (int i = group.Children.Count - 1; i >= 0; i--)
                        {
                            var child = group.Children[i] as IClashResult;
                            new_selection.Add(child);
                            Service.TestsMove(group, i, root_group.ApiTest, target_index);
                        }
                        Service.TestsRemove(root_group.ApiTest, group);
                    }

                    transaction.Commit();
                }

                // new_selection was filled last-first, so it is reversed to read top to bottom.
                new_selection.Reverse(); // We need to reverse the item order because we're adding each item in reverse order to stabilise order.
                foreach (var vm in new_selection.Select(x => Service.Tests.FindIssueVmFromIssue(x)))
                {
                    // Exploded children are added to the original selection without duplicates.
                    // The exploded groups stay in the list, and UpdateSelectedItems later drops
                    // any that are deregistered.
                    if (!orignal_selection.Contains(vm))
                    {
                        orignal_selection.Add(vm); //add them to the original selection instead of SelectedItems.Add because this may not change an actual UI selection.
                    }
                }
            }

            UpdateSelectedItems(orignal_selection);
        }

        private IEnumerable<ClashIssueVM> GetEmptyGroups()
        {
            if (!HasResults())
                return new List<ClashIssueVM>();

            // Only top-level groups are checked, because groups are not nested in the test.
            return Results.Where(c => c.IsGroup && !c.Children.Any());
        }

        private bool CanDeleteEmptyGroups()
        {
            return GetEmptyGroups().Any();
        }

        private void DeleteEmptyGroups()
        {
            var groups = GetEmptyGroups().ToList();

            const string transaction_name = "delete_empty_groups_action_transaction";
            var transaction_string = ClashDockPane.GetLocalisedString(transaction_name);
            using (Service.Tests.RunOperation(IsOverItemThreshold(groups)))
            using (CurrentIssueReentrancyGuard.Lock())
            using (Transaction transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_string))
            {
                foreach (var group in groups)
                {
                    var result = group.ApiItem as GroupItem;
                    Service.TestsRemove(UIService.CurrentTest.ApiTest, result);
                }

                transaction.Commit();
            }

            UpdateCommands();
        }

        /// <summary>
        /// Tests.Insert does not throw an index exception if the insert index is greater than the size of the children list.
        /// However the item will still be appended into the results list on the last index. This does not function the same
        /// to a list insert function which would IndexOutOfBounds. Here we manage the positional insert if its greater than our group
        /// length, and if its less than the groups length we will insert the item as expected.
        /// </summary>
        private void InsertNewGroup(ClashResultGroup newGroup, int index)
        {
            // An index at or beyond the child count appends the group instead. This covers a
            // selection at the end and the case where removals have shortened the list.
            if (index >= ClashCurrentIssue.CurrentTest.Children.Count)
            {
                Service.TestsAddCopy(ClashCurrentIssue.CurrentTest, newGroup);
                return;
            }

            Service.TestsInsertCopy(ClashCurrentIssue.CurrentTest, index, newGroup);
        }

        /// <summary>
        ///  The static view caches each clash result overrides, changing the scene invalidates theses caches.
        ///  Regenerating the caches is very slow, usually chewing up from 1ms to 5ms per scene object for big scenes, which totals from 35s to 3 mins for big scenes. 
        /// </summary>
        internal bool IsOverItemThreshold(IEnumerable<ClashIssueVM> selection)
        {
            // Counts every top-level item plus each one's direct children, so a group with 4
            // results adds 5. Deeper nesting is not counted.
            var total = UIService.CurrentTest.Children.Aggregate(0, (sum, item) => sum + 1 + item.Children.Count);
            var selectionTotal = selection.Count();

            // Turn off static view if a large array is being modified.
            return (total * selectionTotal) > 100000;
        }


        #endregion
        #region Actions
        public List<MenuItem> ActionItems { get; set; }
        public bool ActionsEnabled => CurrentContextItem != null && ActionItems.Any();
        #endregion

        public ResultsTabVM(IClashService service, IUIService uiService, IEventAggregator event_aggregator) :
            base(service, uiService, "ResultsTab_Header", "Clash_Results_tab", "ResultsTabVM")
        {
            m_event_aggregator = event_aggregator;

            // Hook the SelectedItems to the current issue.
            SelectedItems = UIService.SelectedItems;
            // Selection changes are routed through this handler, which ignores them while the
            // reentrancy guard is locked.
            SelectedItems.GridTreeSelectionChanged += SelectedItems_GridTreeSelectionChanged;

            // Commands
            m_update_commands = new EventDeduplication();
            // UpdateCommandsEx is hooked up before InitCommands, so every command is created with
            // an updater already in place.
            m_update_commands.Action += (s, e) => UpdateCommandsEx();
            DraggedItems = new DataObjectProvider(this);
            AssignDialog = new AssignToVM();
            InitCommands();

            //Display Settings
            DisplaySettingExpanderState = ResultsTabOptions.GetDisplaySettingsExpanded();

            ItemDetailsExpanderState = ResultsTabOptions.GetItemDetailsExpanded();

            ItemDetailsHeight = ResultsTabOptions.GetItemDetailsHeight();


            // Events
            event_aggregator.GetEvent<CurrentIssueChanged>().Subscribe(CurrentIssueChanged);
            event_aggregator.GetEvent<CurrentTestChanged>().Subscribe(x => CurrentTestChanged());
            event_aggregator.GetEvent<ModelLoadedChanged>().Subscribe(x => ModelLoadedChanged());
            event_aggregator.GetEvent<DockPaneVisibilityChange>().Subscribe((x) => { IsPaneVisible = x; });
            // HACK, We're derelying on the main pane to fire its events.
            IsPaneVisible = Service.IsDockPaneVisible;
            event_aggregator.GetEvent<DockPaneActivityChange>().Subscribe(PaneFocusChange);
            event_aggregator.GetEvent<ForceSelectionEvent>().Subscribe(ForceSelection);
            event_aggregator.GetEvent<ForceDeselectionEvent>().Subscribe(ForceDeselection);

            // Begin the state of the VM
            ModelLoadedChanged();

            // Initialize the reentrancy checker.
            CurrentIssueReentrancyGuard = new Lockable();

            // Test the units to see if they've changed.
            UnitWatcher.UnitsChanged += (s, e) =>
            {
                OnPropertyChanged("NumDecimalPlaces");
            };

            ActionItems = new List<MenuItem>();
            var results = from pr in Autodesk.Pelvotor.Api.Application.Plugins.PluginRecords where pr is ClashResultActionPluginRecord select pr;
            if (results.Any())
            {
                foreach (var pr in results)
                {
                    // Each command captures its own plugin record, so every menu item acts on its
                    // own plugin.
                    ICommand cmd = CreateCommandForUpdates(() => ExecuteAction(pr.Id), () => CanExecuteAction(pr.Id));
                    MenuItem item = new MenuItem { Header = pr.DisplayName, Command = cmd };
                    ActionItems.Add(item);
                }
            }
        }

        public Lockable CurrentIssueReentrancyGuard { get; set; }

        private void ForceDeselection(IEnumerable<ClashIssueVM> issues)
        {
            using (SelectedItems.PerformEdit())
            {
                SelectedItems.RemoveRange(issues);
            }
        }

        private void ForceSelection(IEnumerable<ClashIssueVM> issues)
        {
            UpdateSelectedItems(issues.ToList());
        }

        private void SelectedItems_GridTreeSelectionChanged(object sender, GridTreeSelectionChangedEventArgs args)
        {
            if (CurrentIssueReentrancyGuard.IsLocked)
            {
                return;
            }

            // We just recieved item changed events for items which shouldn't be selected according to the filter.
            var deselect_filtered_out_items = args.AddedItems.Cast<ClashIssueVM>().Where(x => x.IsDeregistered);
            if (deselect_filtered_out_items.Any())
            {
                ForceDeselection(deselect_filtered_out_items);
            }

            using (CurrentIssueReentrancyGuard.Lock())
            {
                UpdateCommands();
            }
        }

        private void PaneFocusChange(bool active)
        {
            if (!active)
            {
                // Leaving the pane auto-saves the current result view.
                Service.AutoSaveCurrentResultView();
            }
        }

        private void ModelLoadedChanged()
        {
            OnPropertyChanged(() => ModelHasGridsAndLevels);
            RebuildCurrentDisplayColumns();

            // Column filters are cleared when no model is loaded, so stale filters are not applied
            // to the next one.
            if (!Service.HasModel)
            {
                RemoveColumnFilters();
            }
        }

        protected override void DisposeManaged()
        {
            // Preferences are saved before base disposal, while the columns and options are still
            // available.
            SaveUserPreferences();
            base.DisposeManaged();
        }

        private void SaveUserPreferences()
        {
            SaveColumnPreferences();
            ResultsTabOptions.SetDisplaySettingsExpanded(DisplaySettingExpanderState);

            ResultsTabOptions.SetItemDetailsExpanded(ItemDetailsExpanderState);

            ResultsTabOptions.SetItemDetailsHeight(ItemDetailsHeight);
        }

        private void CurrentIssueChanged(CurrentIssueChangedArgs args)
        {
            if (args.ClearFilter)
            {
                ClearFilter();
            }

            ClashIssueVM issueVM = UIService.CurrentIssue;
            SelectedItem = issueVM;
            m_event_aggregator.GetEvent<ForceIntoView>().Publish(issueVM);
            {
                // The selection is rebuilt from the current issue only when the change did not
                // come from a locked selection operation here.
                if (!CurrentIssueReentrancyGuard.IsLocked)
                {
                    using (SelectedItems.PerformEdit())
                    {
                        SelectedItems.Clear();
                        if (issueVM != null)
                            SelectedItems.Add(issueVM);
                    }
                }
            }
            UpdateCommands();
        }

        private void ClearFilter()
        {
            RemoveColumnFilters();
            FilteringMode = SelectionFilteringMode.NoFiltering;
        }

        private void CurrentTestChanged()
        {
            OnPropertyChanged(() => Results);
            OnPropertyChanged(() => IsEnabled);
            RebuildCurrentDisplayColumns();
        }

        // Properties
        public IEnumerable<ClashIssueVM> Results => UIService != null && UIService.CurrentTest != null
            ? UIService.CurrentTest.Children as IEnumerable<ClashIssueVM>
            : null;

        public SelectionFilteringMode FilteringMode
        {
            get => Service.DisplaySettings.SelectionFiltering;
            set
            {
                if (Service.DisplaySettings.SelectionFiltering != value)
                {
                    Service.DisplaySettings.SelectionFiltering = value;
                    OnPropertyChanged("FilteringMode");
                    OnPropertyChanged("FilterDisplayString");
                    m_event_aggregator.GetEvent<FilteringModeChanged>().Publish(null);
                }
            }
        }

        public string FilterDisplayString => UIService != null ? UIService.FilterDisplayString : string.Empty;
        public int NumDecimalPlaces => UnitWatcher.NumDecimalPlaces;
        public GridTreeSelectionCollection SelectedItems { get; private set; }
        public IDataObjectProvider DraggedItems { get => m_dragged_items; private set { m_dragged_items = value; OnPropertyChanged(()=> DraggedItems); } }
        public bool IsEnabled => UIService.CurrentTest != null;

        // UpdateHighlighting was in the DockPane at one point.
        // UpdateHighlighting has had to be shifted into the ViewModel which is also a little counterintuitive,
        // but this layer can access all the necessary information/activities from within Pelvotor that is required to do this.
        // It held a bug so that the main pane and the results pane both have the IsActive flag turned one which has some unwanted side effects.
        private void UpdateHighlighting()
        {
            if (IsActive && IsPaneVisible)
            {
                // Highlighting begins once, when the tab becomes both active and visible, and ends
                // as soon as either one drops.
                if (!m_highlight_activated)
                {
                    Service.BeginResultHighlighting();
                    ClashCurrentIssue.OnGotFocus();
                    m_highlight_activated = true;
                }
            }
            else if (m_highlight_activated)
            {
                Service.EndResultHighlighting();
                m_highlight_activated = false;
            }
        }

        public event EventHandler IsActiveChanged;

        private bool m_is_active = false;
        private IDataObjectProvider m_dragged_items;
        private bool m_is_pane_visible = false;
        private bool m_highlight_activated = false;

        public bool IsActive
        {
            get => m_is_active;
            set
            {
                if (value == m_is_active)
                    return;
                m_is_active = value;
                UpdateHighlighting();
            }
        }

        public bool IsPaneVisible
        {
            get => m_is_pane_visible;
            set
            {
                if (value == m_is_pane_visible)
                    return;
                m_is_pane_visible = value;
                UpdateHighlighting();
            }
        }
		
        public bool DisplaySettingExpanderState { get; set; }
        public bool ItemDetailsExpanderState { get; set; }
        public double ItemDetailsHeight { get; set; }

        private class DataObjectProvider : IDataObjectProvider
        {
            private readonly ResultsTabVM m_selection;

            public DataObjectProvider(ResultsTabVM selection)
            {
                m_selection = selection;
            }

            public System.Windows.IDataObject ProvideDataObject()
            {
                // Drag data is a snapshot list of the whole selection, not only the items that are
                // valid.
                return new DataObject(m_selection.SelectedItems.ToList());
            }
        }
    }
}
