// Written from its callers: the third part of TakeoffWorkbookWindowVM (the objects and details panes, the marked
// cells, and the handlers the other two parts subscribe to the takeoff events).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.View;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public partial class TakeoffWorkbookWindowVM
    {
        /// <summary> The details pane of the current session; null between sessions. */
        public WorkbookGridPaneBaseVM DetailsPane
        {
            get { return m_details_pane; }
            private set
            {
                // Only a different instance raises the change notice; the comparison is by
                // reference.
                if (value != m_details_pane)
                {
                    m_details_pane = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => DetailsPane));
                }
            }
        }

        /// <summary> The objects pane of the current session; null between sessions. */
        public WorkbookObjectsPaneVM ObjectsPane
        {
            get { return m_objects_pane; }
            private set
            {
                if (value != m_objects_pane)
                {
                    m_objects_pane = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => ObjectsPane));
                }
            }
        }

        /// <summary> The cells marked by the last copy or cut, shared by both panes. */
        public MarkedCellsInfo MarkedCells
        {
            get
            {
                // Created on first use and then kept, so both panes share one instance.
                if (m_marked_cells == null)
                    m_marked_cells = new MarkedCellsInfo();
                return m_marked_cells;
            }
        }

        /// <summary>
        /// Holds exactly the items the last "hide others" hid, so showing them again leaves items
        /// hidden in other ways alone.
        /// </summary>
        private ModelItemCollection m_hidden_model_items_by_invert = new ModelItemCollection();

        #region Set-up

        /// <summary> True once the document's takeoff project has been set up. */
        public bool HasSetUp
        {
            // A document without a takeoff counts as not set up.
            get { return DocTakeoff != null && DocTakeoff.GetHasSetUp(); }
        }

        public bool HasNotSetUp
        {
            get { return !HasSetUp; }
        }

        /// <summary> The host of the project set-up wizard, placed by the workbook view in its root grid. */
        public ModalDialogHost SetupDialogHost
        {
            get
            {
                // Built once and reused by every run of SetupCommand.
                if (m_setup_dialog_host == null)
                {
                    m_setup_dialog_host = new ModalDialogHost();
                    m_setup_dialog_host.CanResize = true;
                    m_setup_dialog_host.SizeToContent = true;
                    m_setup_dialog_host.Title = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Project_Setup_Dialog_Title");
                }
                return m_setup_dialog_host;
            }
        }

        /// <summary> Opens the project set-up wizard; available while the document has a model and no project. */
        public DelegateCommand<object> SetupCommand
        {
            get
            {
                if (m_setup_command == null)
                {
                    m_setup_command = new DelegateCommand<object>(
                        p =>
                        {
                            // Each run gets a new wizard view model, so no state carries over from
                            // an earlier run.
                            m_project_setup_dialog = new ProjectSetupWindowVM();
                            SetupDialogHost.WindowDataContext = m_project_setup_dialog;
                            SetupDialogHost.WindowContent = new Autodesk.Pelvotor.TakeoffPlugin.View.ProjectSetupWindow();
                            SetupDialogHost.ShowDialog.Execute(p);
                        },
                        p => IsEnabled && !HasSetUp);
                }
                return m_setup_command;
            }
        }
        #endregion

        #region State properties

        public bool IsStepResource
        {
            get { return m_is_stepResource; }
            set
            {
                if (value != m_is_stepResource)
                {
                    m_is_stepResource = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsStepResource));
                }
            }
        }

        public bool IsItemOrStepResource
        {
            get { return m_is_item_or_step_resource; }
            set
            {
                if (value != m_is_item_or_step_resource)
                {
                    m_is_item_or_step_resource = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsItemOrStepResource));
                }
            }
        }

        public bool IsBindingToSelectedCommand
        {
            get { return m_is_binding_to_selected_command; }
            set
            {
                if (value != m_is_binding_to_selected_command)
                {
                    m_is_binding_to_selected_command = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsBindingToSelectedCommand));
                }
            }
        }

        public bool IsBackgroundCleanupChecked
        {
            get { return m_is_background_cleanup_checked; }
            set
            {
                if (value != m_is_background_cleanup_checked)
                {
                    m_is_background_cleanup_checked = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsBackgroundCleanupChecked));
                }
            }
        }

        /// <summary> When checked, the 2D markups shown are those of the items selected in the navigator (and the locked items). */
        public bool IsMarkupFilterChecked
        {
            get { return m_is_markup_filter_checked; }
            set
            {
                if (value != m_is_markup_filter_checked)
                {
                    m_is_markup_filter_checked = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsMarkupFilterChecked));
                    OnTakeoff2DMarkupVisibleAffectedByItemTreeSelection();
                }
            }
        }

        /// <summary> The text the grid panes copied last (their copy commands set it, paste compares with it). */
        public string SerializedCopiedString
        {
            get { return m_serialized_copied_string; }
            set { m_serialized_copied_string = value; }
        }

        /// <summary> The name of the single item selected in the item view, or null. */
        public string SelectedItemName
        {
            get
            {
                var args = new SingleSelectedItemOrGroupInWorkbookItemViewEventArgs();
                FillSingleSelectedItemOrGroup(args);
                // Also null when nothing is selected, several rows are selected, or the one row is
                // a group.
                return args.IsSingleSelected && !args.IsGroup ? args.TakeoffName : null;
            }
        }

        /// <summary> The model items the last "hide others" hid. */
        public ModelItemCollection HiddenModelItemsByInvert
        {
            get { return m_hidden_model_items_by_invert; }
        }

        /// <summary> Hides (or shows again) every model item taken off. */
        public bool IsTakeoffHidden
        {
            get { return m_is_takeoff_hidden; }
            set
            {
                // Setting the same value returns before the notice and before any model items are
                // touched.
                if (value == m_is_takeoff_hidden)
                    return;
                m_is_takeoff_hidden = value;
                OnPropertyChanged(PropertyUtils.GetName(() => IsTakeoffHidden));
                // With the internal flag set, only the checked state changes and the model items
                // are left alone. Without a project there is nothing to hide.
                if (m_is_internal_check_uncheck || !HasSetUp)
                    return;
                List<ModelItem> items = TakeoffUtilities.FindModelItemsbyGUIDs(DatabaseUtilities.SelectAllTakeoffGuids());
                TakeoffUtilities.SetModelItemsHidden(items, value);
            }
        }

        /// <summary> Hides every model item not taken off (or shows again those it hid). */
        public bool IsOthersHidden
        {
            get { return m_is_others_hidden; }
            set
            {
                if (value == m_is_others_hidden)
                    return;
                m_is_others_hidden = value;
                OnPropertyChanged(PropertyUtils.GetName(() => IsOthersHidden));
                if (m_is_internal_check_uncheck || !HasSetUp)
                    return;
                if (value)
                {
                    ModelItemCollection others = new ModelItemCollection();
                    others.AddRange(TakeoffUtilities.FindModelItemsbyGUIDs(DatabaseUtilities.SelectAllTakeoffGuids()));
                    // Invert turns the taken-off items into every other item of the document.
                    others.Invert(Autodesk.Pelvotor.Api.Application.MainDocument);
                    TakeoffUtilities.SetModelItemsHidden(others, true);
                    // The list is replaced, not extended, so a later "show" undoes only the last
                    // hide.
                    HiddenModelItemsByInvert.Clear();
                    HiddenModelItemsByInvert.AddRange(others);
                }
                else
                {
                    // Only the items the last hide hid are shown again.
                    TakeoffUtilities.SetModelItemsHidden(HiddenModelItemsByInvert, false);
                    HiddenModelItemsByInvert.Clear();
                }
            }
        }
        #endregion

        #region Commands

        public DelegateCommand<object> ModelTakeoffToSelected
        {
            get
            {
                if (m_model_takeoff == null)
                {
                    m_model_takeoff = new DelegateCommand<object>(
                        p => new ModelTakeoff().ExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection),
                        p => HasSetUp && ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection));
                }
                return m_model_takeoff;
            }
        }

        public DelegateCommand<object> ModelTakeoffToNew
        {
            get
            {
                if (m_model_takeoff_to_root == null)
                {
                    m_model_takeoff_to_root = new DelegateCommand<object>(
                        p => new ModelTakeoff().ExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToRoot),
                        p => HasSetUp && ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToRoot));
                }
                return m_model_takeoff_to_root;
            }
        }

        /// <summary> Selects the model items of the objects taken off to the rows selected in the navigator. */
        public DelegateCommand<object> SelectModelItemForNavigationPane
        {
            get
            {
                if (m_select_model_item_for_navigator == null)
                {
                    m_select_model_item_for_navigator = new DelegateCommand<object>(
                        p =>
                        {
                            // The selection change runs in one document transaction, committed
                            // once the selection is updated.
                            using (Autodesk.Pelvotor.Api.Transaction t = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(
                                TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Transaction_Select_Model_Items")))
                            {
                                SelectModelItems.UpdateModelItemsSelection(CurrentNavigator.SelectedRows, CurrentNavigator.SelectionType);
                                t.Commit();
                            }
                        },
                        p => HasSetUp && CurrentNavigator != null && CurrentNavigator.SelectedRows.Count > 0
                            && SelectModelItems.CanExecute(CurrentNavigator.SelectedRows, CurrentNavigator.SelectionType));
                }
                return m_select_model_item_for_navigator;
            }
        }

        /// <summary> Selects the model items of the rows selected in the objects pane. */
        public DelegateCommand<object> SelectModelItemForToolbar
        {
            get
            {
                if (m_select_model_item_for_toolbar == null)
                {
                    m_select_model_item_for_toolbar = new DelegateCommand<object>(
                        p => ObjectsPane.SelectCorrespondingModelItems.Execute(p),
                        p => ObjectsPane != null && ObjectsPane.SelectCorrespondingModelItems.CanExecute(p));
                }
                return m_select_model_item_for_toolbar;
            }
        }

        /// <summary> Selects the model items of every takeoff. */
        public DelegateCommand<object> SelectAllTakeoffs
        {
            get
            {
                if (m_all_select_takeoff == null)
                {
                    m_all_select_takeoff = new DelegateCommand<object>(
                        p =>
                        {
                            // The selection is cleared first, so afterwards it holds exactly the
                            // takeoffs' model items.
                            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Clear();
                            TakeoffUtilities.AddToModelItemsSelections(DatabaseUtilities.SelectAllTakeoffGuids());
                        },
                        p => HasSetUp && HasModel && DatabaseUtilities.SelectAllTakeoffGuids().Count > 0);
                }
                return m_all_select_takeoff;
            }
        }

        /// <summary> Deletes the objects selected in the objects pane. */
        public DelegateCommand<object> DeleteSelectedTakeoff
        {
            get
            {
                if (m_delete_selected_takeoff == null)
                {
                    m_delete_selected_takeoff = new DelegateCommand<object>(
                        p =>
                        {
                            // The rows go in one database transaction, rolled back when the deletion stops.
                            string caption = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Delete_Takeoff");
                            // The selected rows are copied before the transaction, so a selection
                            // change during deletion doesn't change which rows are deleted.
                            var rows = new ReadOnlyCollection<object>(ObjectsPane.SelectedRows.ToList());
                            LcTkTableEnum table = ObjectsPane.GridDataBuilder.GetTableNameSqlText();
                            DatabaseUtilities.DBExecute(connection =>
                            {
                                using (Autodesk.Pelvotor.TakeoffPlugin.Utils.ProgressDisposable progress = Autodesk.Pelvotor.TakeoffPlugin.Utils.ProgressHelper.BeginProgress(caption, caption, false))
                                    return BaseTakeoff.DeleteSelectedObjects(connection, rows, table, progress.Progress)
                                        ? EndTransactionType.Commit : EndTransactionType.Rollback;
                            }, caption, Autodesk.Pelvotor.Api.Data.DatabaseChangedAction.Modified);
                        },
                        p => HasSetUp && ObjectsPane != null && ObjectsPane.SelectedRows.Count > 0 && BaseTakeoff.CanDeleteObjects());
                }
                return m_delete_selected_takeoff;
            }
        }

        /// <summary> Saves the current view as the viewpoint of the objects selected in the takeoff. */
        public DelegateCommand<object> AddOrUpdateViewpoint
        {
            get
            {
                if (m_add_or_update_viewpoint == null)
                {
                    m_add_or_update_viewpoint = new DelegateCommand<object>(
                        p => TakeoffSavedViewpointsManager.AddOrUpdateSavedViewpoint(new List<long>(DocTakeoff.CurrentSelection.Objects)),
                        p => HasSetUp && TakeoffSavedViewpointsManager.CanAddOrUpdateSavedViewpoint());
                }
                return m_add_or_update_viewpoint;
            }
        }

        /// <summary> Reselects the rows selected in the objects pane. */
        public DelegateCommand<object> SelectRow
        {
            get
            {
                if (m_select_row == null)
                {
                    m_select_row = new DelegateCommand<object>(
                        p => ObjectsPane.SelectRow.Execute(p),
                        p => ObjectsPane != null && ObjectsPane.SelectRow.CanExecute(p));
                }
                return m_select_row;
            }
        }

        /// <summary> Colours the taken-off model items with their items' colour and transparency. */
        public DelegateCommand<object> ReapplyQuantificationAppearance
        {
            get
            {
                if (m_reset_quantification_appearance == null)
                {
                    m_reset_quantification_appearance = new DelegateCommand<object>(
                        p =>
                        {
                            string caption = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Reapply_Quantification_Appearance");
                            using (Autodesk.Pelvotor.TakeoffPlugin.Utils.ProgressDisposable progress = Autodesk.Pelvotor.TakeoffPlugin.Utils.ProgressHelper.BeginProgress(caption, caption, false))
                                ApplyQuantificationAppearance.ReapplyQuantificationAppearance(progress.Progress);
                        },
                        p => HasSetUp);
                }
                return m_reset_quantification_appearance;
            }
        }

        /// <summary>
        /// Bound buttons ask CanExecute again only when these are raised, so this runs whenever
        /// takeoff state or selection changes.
        /// </summary>
        private void TakeoffCommandRaiseCanExecuteChanged()
        {
            ModelTakeoffToSelected.RaiseCanExecuteChanged();
            ModelTakeoffToNew.RaiseCanExecuteChanged();
            AddOrUpdateViewpoint.RaiseCanExecuteChanged();
            DeleteSelectedTakeoff.RaiseCanExecuteChanged();
        }

        private void RaiseDetailsPaneTakeoffCommandCanExecuteChanged()
        {
            if (DetailsPane != null)
            {
                DetailsPane.ModelTakeoffToSelected.RaiseCanExecuteChanged();
                DetailsPane.ModelTakeoffToNew.RaiseCanExecuteChanged();
            }
        }

        private void RaiseObjectsPaneTakeoffCommandCanExecuteChanged()
        {
            if (ObjectsPane != null)
            {
                ObjectsPane.ModelTakeoffToSelected.RaiseCanExecuteChanged();
                ObjectsPane.ModelTakeoffToNew.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Selecting rows for the take-off commands

        /// <summary> Selects one row of the item view (through the takeoff selection the tree follows). */
        public void SelectRowinItemViewTree(long rowID, LcTkTableEnum entityType)
        {
            var rows = new Collection<KeyValuePair<long, LcTkTableEnum>>();
            rows.Add(new KeyValuePair<long, LcTkTableEnum>(rowID, entityType));
            SelectRowsinItemViewTree(rows);
        }

        /// <summary> Replaces the item view's selection with the given rows, switching to the item view. */
        public void SelectRowsinItemViewTree(Collection<KeyValuePair<long, LcTkTableEnum>> rowIds)
        {
            // The view switches to the item view first, because the tree that follows this
            // selection is the item view.
            IsItemView = true;
            TakeoffSelection selection = DocTakeoff.CurrentSelection;
            // All the clears and adds happen in one edit of the takeoff selection.
            using (selection.PerformEdit())
            {
                // Only these four tables are cleared; selections in other tables, such as Objects,
                // stay.
                selection.ItemGroups.Clear();
                selection.Items.Clear();
                selection.Steps.Clear();
                selection.StepResources.Clear();
                foreach (var row in rowIds)
                {
                    // A table with no selection object is skipped, and an id already selected is
                    // not added twice.
                    TakeoffTableSelection rows = selection.GetTableSelection(row.Value);
                    if (rows != null && !rows.Contains(row.Key))
                        rows.Add(row.Key);
                }
            }
        }

        /// <summary>
        /// Selects the objects (under a step resource: their object resources) in the objects pane,
        /// which shows the rows of the entity given.
        /// </summary>
        public void SelectRowsinObjectViewPanel(List<long> objectIds, LcTkTableEnum parentType, long parentId)
        {
            // With no objects pane or no ids, the selection is left unchanged.
            if (ObjectsPane == null || objectIds == null)
                return;
            bool underStepResource = parentType == LcTkTableEnum.StepResource;
            TakeoffSelection selection = DocTakeoff.CurrentSelection;
            using (selection.PerformEdit())
            {
                // Under a step resource the pane's rows are object resources, whose ids are
                // derived from the parent id together with the object id.
                TakeoffTableSelection rows = underStepResource ? selection.ObjectResources : selection.Objects;
                // The selection is replaced, not extended.
                rows.Clear();
                foreach (long id in objectIds)
                    rows.Add(underStepResource ? TakeoffUtilities.GetObjectResourceID(parentId, id) : id);
            }
        }

        private void FillSingleSelectedItemOrGroup(SingleSelectedItemOrGroupInWorkbookItemViewEventArgs args)
        {
            // Unless exactly one row is selected in the item view, args is left unchanged.
            if (!IsItemView || ItemNavigator == null || ItemNavigator.SelectedRows.Count != 1 || ItemNavigator.SelectedRow == null)
                return;
            DataRow row = ItemNavigator.SelectedRow.Row;
            LcTkTableEnum type = (LcTkTableEnum)row[TreeTableEnum.Type.ToString()];
            // Only items and item groups count; any other row type leaves args unchanged.
            if (type != LcTkTableEnum.eITEMS && type != LcTkTableEnum.eITEM_GROUPS)
                return;
            args.IsSingleSelected = true;
            args.IsGroup = type == LcTkTableEnum.eITEM_GROUPS;
            args.Id = (long)row[TreeTableEnum.ID.ToString()];
            args.TakeoffName = row[TreeTableEnum.Name.ToString()].ToString();
        }
        #endregion

        #region Cell selection and the formula bar

        /// <summary> The value or formula of the cell focused in the grid panes, shown in the formula bar. */
        public string FocusedCellValue
        {
            get { return m_focused_cell_value; }
            set
            {
                // A commit from the formula bar writes the value or formula into the focused cell of
                // the pane it belongs to; the cell's row change then reads it back.
                if (value == m_focused_cell_value || !m_is_cell_enable || m_activated_pane == null || m_focused_row == null)
                    return;
                // A null value is written as an empty string.
                m_activated_pane.UpdateCellValueOrFormula(value ?? string.Empty, m_focused_row, m_focused_column_name);
                // The cell is read back so the bar shows what the pane stored, which may differ
                // from the text typed.
                UpdateFormulaBar();
            }
        }

        /// <summary> True when the focused cell can be edited from the formula bar. */
        public bool IsCellEnable
        {
            get { return m_is_cell_enable; }
        }

        private void OnSelectedCellChanged(object sender, EventArgs e)
        {
            m_activated_pane = sender as WorkbookGridPaneBaseVM;
            m_is_objexts_pane_focused = m_activated_pane != null && m_activated_pane == ObjectsPane;
            m_focused_row = null;
            m_focused_column_name = null;
            if (m_activated_pane != null && m_activated_pane.SelectedDataCells.Cells.Count > 0)
            {
                // The last cell of the pane's selection is taken as the focused one.
                CellInfo cell = m_activated_pane.SelectedDataCells.Cells[m_activated_pane.SelectedDataCells.Cells.Count - 1];
                m_focused_row = cell.Row;
                m_focused_column_name = cell.Column;
            }
            UpdateFormulaBar();
            // SelectRow's CanExecute depends on which pane is active and what it has selected.
            SelectRow.RaiseCanExecuteChanged();
        }

        /// <summary> Reads the focused cell again (after its row changed). */
        private void UpdateFormulaBar()
        {
            string value = null;
            bool enable = false;
            // Reading a deleted or detached row, or a column the table no longer has, would throw,
            // so the bar is cleared instead.
            if (m_focused_row != null && m_focused_column_name != null
                && m_focused_row.RowState != DataRowState.Deleted && m_focused_row.RowState != DataRowState.Detached
                && m_focused_row.Table != null && m_focused_row.Table.Columns.Contains(m_focused_column_name))
            {
                object cell = m_focused_row[m_focused_column_name];
                BaseCell base_cell = cell as BaseCell;
                if (base_cell != null)
                {
                    // A BaseCell carries its own edit text and editability. A plain value is shown
                    // but stays read-only, since enable remains false.
                    enable = base_cell.ValueOrFormula_Editable;
                    object edit = base_cell.ValueOrFormulaForEditing;
                    value = edit == null ? string.Empty : edit.ToString();
                }
                else
                {
                    value = cell == null || cell == DBNull.Value ? string.Empty : cell.ToString();
                }
            }
            // The field is set directly: the FocusedCellValue setter would write the value back
            // into the cell.
            m_focused_cell_value = value;
            m_is_cell_enable = enable;
            OnPropertyChanged(PropertyUtils.GetName(() => FocusedCellValue));
            OnPropertyChanged(PropertyUtils.GetName(() => IsCellEnable));
        }
        #endregion

        #region 2D markup tools

        private static ToolPlugin GetCurrentDocumentToolPlugin()
        {
            return TakeoffToolPlugin.GetCurrentDocumentToolPlugin();
        }

        /// <summary> True when the 2D markup tools can be used: a project is set up and a 2D sheet is active. */
        public bool IsMarkupToolEnabled
        {
            get
            {
                return HasSetUp && Autodesk.Pelvotor.Api.Application.MainDocument != null
                    && Autodesk.Pelvotor.Api.Application.MainDocument.ActiveSheetType == SheetType.Sheet2D;
            }
        }

        /// <summary> The markup tool mode of the takeoff tool (None when another tool is active). */
        public MarkupToolMode MarkupToolMode
        {
            get
            {
                TakeoffToolPlugin tool = GetCurrentDocumentToolPlugin() as TakeoffToolPlugin;
                return tool == null ? MarkupToolMode.None : tool.GetMarkupMode();
            }
        }

        /// <summary> Makes the takeoff tool the document's tool in the given mode (None gives the select tool back). */
        private void SetToolMode(MarkupToolMode mode, bool complete, SwitchToolReason reason)
        {
            TakeoffToolPlugin tool = TakeoffToolPlugin.GetTakeoffToolPlugin();
            if (tool == null)
                return;
            Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
            // For any mode but None, the takeoff tool is made the document's tool first, so it is
            // current when the mode is set.
            if (mode != MarkupToolMode.None && document != null
                && (document.Tool.Value != Tool.CustomToolPlugin || document.Tool.CustomToolPluginId != "Takeoff2DTool.Pelvotor"))
            {
                document.Tool.CustomToolPluginId = "Takeoff2DTool.Pelvotor";
                document.Tool.Value = Tool.CustomToolPlugin;
            }
            tool.SetMarkupMode(mode, complete, reason);
            // After None, the select tool is given back only if the takeoff tool is still the
            // document's tool.
            if (mode == MarkupToolMode.None && document != null && document.Tool.Value == Tool.CustomToolPlugin
                && document.Tool.CustomToolPluginId == "Takeoff2DTool.Pelvotor")
            {
                Takeoff2DMarkupUtility.ResetToolBackToPelvotorSelect(document);
            }
            OnMarkupToolChanged();
        }

        /// <summary> Ends the active markup tool (if the takeoff tool is the document's tool). */
        private void EndMarkupTool(bool complete)
        {
            // Does nothing when another tool is current or the takeoff tool already has no mode.
            if (GetCurrentDocumentToolPlugin() is TakeoffToolPlugin tool && tool.GetMarkupMode() != MarkupToolMode.None)
                SetToolMode(MarkupToolMode.None, complete, SwitchToolReason.Others);
        }

        private void OnMarkupToolChanged()
        {
            OnPropertyChanged(PropertyUtils.GetName(() => MarkupToolMode));
        }

        private void OnMarkupToolEnableChanged()
        {
            OnPropertyChanged(PropertyUtils.GetName(() => IsMarkupToolEnabled));
        }

        private void OnLockItemMarkupVisibilityChanged()
        {
            OnTakeoff2DMarkupVisibleAffectedByItemTreeSelection();
        }

        /// <summary>
        /// With the markup filter checked, only the markups of the items selected in the item view
        /// and of the items whose markup visibility is locked are shown; else all are.
        /// </summary>
        private void OnTakeoff2DMarkupVisibleAffectedByItemTreeSelection()
        {
            TakeoffMarkupManager manager = TakeoffUIInstance.Instance.MarkupManager;
            if (manager == null)
                return;
            // With the filter off, no navigator or table, or no project, every markup is shown.
            if (!IsMarkupFilterChecked || ItemNavigator == null || ItemNavigator.GridTable == null || !HasSetUp)
            {
                manager.ShowAll();
                TakeoffMarkupManager.TryRedrawOverlay();
                return;
            }
            // The set starts from the selected items only, not from selected groups.
            HashSet<long> items = new HashSet<long>(DocTakeoff.CurrentSelection.Items);
            foreach (DataRow row in ItemNavigator.GridTable.Rows)
            {
                // Fields of deleted or detached rows can't be read.
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    continue;
                // An item counts as locked when its MarkupVisibilityLocked cell is non-empty.
                if ((LcTkTableEnum)row[TreeTableEnum.Type.ToString()] == LcTkTableEnum.eITEMS
                    && !string.IsNullOrEmpty(row[TreeTableEnum.MarkupVisibilityLocked.ToString()].ToString()))
                    items.Add((long)row[TreeTableEnum.ID.ToString()]);
            }
            // The markups listed stay visible and the rest are hidden; each markup is matched
            // through the item of its object.
            manager.SetMarkupVisibilityExclusive(manager.MarkupCollection.Where(
                markup => items.Contains(TakeoffUtilities.GetItemIDbyObjectID(markup.ObjectId))).ToList());
            TakeoffMarkupManager.TryRedrawOverlay();
        }

        private void OnStartNewSessionToLoadMarkupFilterAndLockItemVisibility()
        {
            // The locked items are kept per session, so they are reset when a session starts.
            if (m_lock_visibility_items == null)
                m_lock_visibility_items = new HashSet<Guid>();
            else
                m_lock_visibility_items.Clear();
        }

        private void OnSingleSelectedItemOrGroupInWorkbookItemViewEvent(object sender, SingleSelectedItemOrGroupInWorkbookItemViewEventArgs args)
        {
            FillSingleSelectedItemOrGroup(args);
        }

        private void OnTakeoff2DBeginMarkupCreationEvent(object sender, EventArgs args)
        {
            TakeoffCommentUtility.ClearCommentEntity();
        }

        /// <summary> The markups just created become the markup selection. */
        private void OnTake2DMarkupCreatedEvent(object sender, Takeoff2DMarkupCreatedEventArgs args)
        {
            TakeoffMarkupManager manager = TakeoffUIInstance.Instance.MarkupManager;
            // Null entries are dropped, and if nothing remains the markup selection is left as it
            // is.
            var created = args.Markups.Where(markup => markup != null).ToList();
            if (manager == null || created.Count == 0)
                return;
            manager.SetMarkupSelectedExclusive(created);
            // The filter is applied again so the new markups follow it.
            OnTakeoff2DMarkupVisibleAffectedByItemTreeSelection();
        }

        private void OnTakeoff2DMarkupCreatedOrUpdatedByUndoRedoEvent(object sender, Takeoff2DMarkupCreatedOrUpdatedByUndoRedoEventArgs args)
        {
            OnTakeoff2DMarkupVisibleAffectedByItemTreeSelection();
        }

        /// <summary> Undo stays off while a markup command runs; only the handler that turned it off turns it on again. */
        private void OnRequestStartDisableUndoEvent(object sender, EventArgs args)
        {
            Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
            // If undo is already off, this handler doesn't take ownership, and the matching end
            // request won't turn undo back on.
            if (document != null && !document.IsUndoDisabled)
            {
                document.IsUndoDisabled = true;
                m_own_disable_undo = true;
            }
        }

        private void OnRequestEndDisableUndoEvent(object sender, EventArgs args)
        {
            if (m_own_disable_undo && Autodesk.Pelvotor.Api.Application.MainDocument != null)
                Autodesk.Pelvotor.Api.Application.MainDocument.IsUndoDisabled = false;
            // The flag is always cleared, so an end request without a start does nothing.
            m_own_disable_undo = false;
        }

        /// <summary> The active tool handle hears of database changes that touched markups. */
        private void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(object sender, Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
            if (GetCurrentDocumentToolPlugin() is TakeoffToolPlugin tool && tool.GetToolHandle() != null)
                tool.GetToolHandle().OnTakeoff2DMarkupRecieveDatabaseChangeEvent(args);
        }

        private void OnTakeoff2DSelectedMarkupChangedEvent(object sender, EventArgs args)
        {
            OnMarkupToolChanged();
        }

        private void OnTakeoff2DMarkupSwtichToToolEvent(object sender, Takeoff2DMarkupSwtichToToolEventArgs args)
        {
            if (IsMarkupToolEnabled)
                SetToolMode(args.Tool, false, args.SwitchReason);
        }

        /// <summary> Shortcut keys of the markup tools (Esc gives the select mode back). */
        private void OnTakeoff2DMarkupKeyDownSwtichToToolEvent(object sender, Takeoff2DMarkupKeyDownSwtichToToolEventArgs args)
        {
            if (!IsMarkupToolEnabled)
                return;
            if (args.Keys == Keys.Escape)
            {
                // Esc switches to Select mode, not None, so the takeoff tool stays current. Other
                // keys are left unhandled.
                SetToolMode(MarkupToolMode.Select, false, SwitchToolReason.ShortcutKey);
                args.Handle = true;
            }
        }

        private void OnTakeoff2DMarkupToolIsEnabledEvent(object sender, Takeoff2DMarkupToolIsEnabledEventArgs args)
        {
            // Disabled when no tool is given.
            args.IsEnable = IsMarkupToolEnabled && args.Tool != null;
        }

        /// <summary> The workbook's view has no status bar: the markup tools' status text is shown nowhere. */
        private void OnTakeoff2DMarkupAddTextToStatusBarEvent(object sender, Takeoff2DMarkupAddTextToStatusBarEventArgs args)
        {
        }

        private void OnNavigationTreeVMSelectedRowsChangedEvent(object sender, TakeoffSelectionChangeEventArgs args)
        {
            OnTakeoff2DMarkupVisibleAffectedByItemTreeSelection();
        }

        private void OnLockItemVisibilityEvent(object sender, LockItemVisibilityEventArgs args)
        {
            // The collection is a set, so locking an item twice keeps one entry.
            m_lock_visibility_items.Add(args.CatalogId);
            OnLockItemMarkupVisibilityChanged();
        }

        private void OnUnlockItemVisibilityEvent(object sender, UnlockItemVisibilityEventArgs args)
        {
            m_lock_visibility_items.Remove(args.CatalogId);
            OnLockItemMarkupVisibilityChanged();
        }

        private void OnUnlockAllItemVisibilityEvent(object sender, EventArgs args)
        {
            m_lock_visibility_items.Clear();
            OnLockItemMarkupVisibilityChanged();
        }

        private void OnRequestItemVisibilityEvent(object sender, RequestItemVisibilityEventArgs args)
        {
            // Marked as handled even when no set exists; the answer is then false.
            args.Handled = true;
            args.LockVisibility = m_lock_visibility_items != null && m_lock_visibility_items.Contains(args.CatalogId);
        }

        /// <summary> Gives the points in sheet units (the current sheet's scale transform divided out). */
        private void OnRequestSerializeCamerSpacePointsWithoutScaleTransformEvent(object sender, RequestDividetScaleTransformEventArgs args)
        {
            TakeoffMarkupManager manager = TakeoffUIInstance.Instance.MarkupManager;
            // Left unhandled when there is no manager or no points.
            if (manager == null || args.OriginalPoints == null)
                return;
            args.PointsWithoutScaleTransform = manager.DividePointByCurrentSheetScaleTransform(args.OriginalPoints);
            args.Handled = true;
        }
        #endregion
    }
}
