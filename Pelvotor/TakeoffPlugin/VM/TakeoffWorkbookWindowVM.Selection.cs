/*
 * Keeps the takeoff workbook's panes, navigators and markup tool in step with document and
 * workbook events. Before a sheet change, the live markup tool's mode is saved and the tool is
 * ended; after the change, that saved mode is restored on 2D takeoff sheets, with the vertex,
 * erase and backout modes replaced by Select. Row-select events may switch between item and
 * resource view, then send the row either to the objects pane or to the details pane and the
 * document's takeoff selection. Navigator selection changes refresh both panes and, in item view,
 * carry the object selection across between an item and its step resources, using m_last_selection
 * as the previous state. Edits to the tree table are copied into pane grid rows, because those
 * grids are not bound to the tree.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    using LcUOption = Autodesk.Pelvotor.Api.Interop.LcUOption;
    public partial class TakeoffWorkbookWindowVM : TakeoffPanelBaseVM
    {
        #region Event handler
        /// <summary>
        /// Runs after the switch and reads m_last_sheet_markup_tool_mode, which
        /// OnDocumentActiveSheetChanging set. The mode is restored only when a main document and
        /// active view exist, the new sheet is Takeoff2D, the panel has been set up and a mode was
        /// saved.
        /// </summary>
        protected override void OnDocumentActiveSheetChanged(object sender, EventArgs e)
        {
            // The objects builder refreshes its active sheet id before the tool mode, markup
            // visibility and appearance are updated below.
            if (ObjectsPane.DataBuilder is WorkbookObjectsTableBuilder objBuilder)
            {
                objBuilder.RefineActiveSheetId();
            }

            if (Autodesk.Pelvotor.Api.Application.MainDocument != null && 
                Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView != null)
            {
                if (Autodesk.Pelvotor.Api.Application.MainDocument.ActiveSheetType == SheetType.Takeoff2D)
                {
                    // will resume last mode here.
                    if (HasSetUp && m_last_sheet_markup_tool_mode != MarkupToolMode.None)
                    {
                        // These four modes are never resumed as they were; the restore uses Select
                        // instead.
                        if (m_last_sheet_markup_tool_mode == MarkupToolMode.AddVertex ||
                            m_last_sheet_markup_tool_mode == MarkupToolMode.Erase     ||
                            m_last_sheet_markup_tool_mode == MarkupToolMode.PolygonBackout ||
                            m_last_sheet_markup_tool_mode == MarkupToolMode.RectPolygonBackout)
                        {
                            m_last_sheet_markup_tool_mode = MarkupToolMode.Select;
                        }

                        SetToolMode(m_last_sheet_markup_tool_mode, true, SwitchToolReason.Others);

                        // Viewer focus is set through a DelayAction rather than inline, and the
                        // instance is kept in m_delay_action.
                        m_delay_action = new DelayAction(() =>
                        {
                            Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
                        }, 1);
                    }
                }
            }

            // Cleared whether or not it was used, so a saved mode is applied at most once. A later
            // change whose Changing handler found no live tool then sees None.
            m_last_sheet_markup_tool_mode = MarkupToolMode.None;

            OnTakeoff2DMarkupVisibleAffectedByItemTreeSelection();
            OnMarkupToolEnableChanged();

            if (Autodesk.Pelvotor.Api.Application.MainDocument != null &&
                Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView != null)
            {
                // Quantification appearance is reapplied only when the application option is on
                // and the panel is set up.
                if (HasSetUp && LcUOption.GetBoolean("tools.quantification.auto_apply_quantification_appearance"))
                {
                    ReapplyQuantificationAppearance.Execute(null);
                }
            }
        }

        /// <summary>
        /// Runs before the switch. With a TakeoffToolPlugin, the live tool's mode is saved, the
        /// tool is ended and the mode is set to None. Otherwise EndMarkupTool(false) runs and
        /// nothing is saved, so the restore after the switch does nothing.
        /// </summary>
        protected override void OnDocumentActiveSheetChanging(object sender, EventArgs e)
        {
            if (GetCurrentDocumentToolPlugin() is TakeoffToolPlugin toolPlugin)
            {
                var tool = toolPlugin.GetToolHandle();
                if (tool != null)
                {
                    // Read back by OnDocumentActiveSheetChanged once the new sheet is active.
                    m_last_sheet_markup_tool_mode = tool.Mode;
                    tool.EndToolHandle(false);
                }

                // set current document's activeview which sheet is active to None status
                SetToolMode(MarkupToolMode.None, false, SwitchToolReason.Others);
            }
            else
            {
                EndMarkupTool(false);
            }

            // Draw options are invalidated on every sheet change, in either branch.
            Takeoff2DDrawOptions.instance.InvalidateOptions();           
        }

        /// <summary>
        /// Compares the previous and the current navigator rows. When both belong to the same item,
        /// it maps the document's current object-side selection into the table of the new row.
        /// Example: last row is item 10 and current row is step resource 25 of item 10, so the
        /// relation is ItemToStepResource and each selected object o becomes
        /// GetObjectResourceID(25, o). Any other pair returns relation None and a null selection.
        /// Rows of type INVALID, which this class pairs with null ids, match no branch, so .Value
        /// is reached only for item and step resource types.
        /// </summary>
        private SelectionSynchronizationResult GetSelectionSynchronization(long? lastId, LcTkTableEnum lastType,
            long? currentId, LcTkTableEnum currentType)
        {
            SelectionSynchronizationResult outcome = new SelectionSynchronizationResult();
            outcome.relation = SelectionRelation.None;
            if (lastType == LcTkTableEnum.eITEMS)
            {
                if (currentType == LcTkTableEnum.StepResource)
                {
                    // Resolves the step resource to its owning item, so it can be compared with
                    // the item selected before.
                    long itemId = TakeoffUtilities.GetItemIDbyStepResourceID(currentId.Value);
                    if (lastId.Value == itemId)
                    {
                        outcome.relation = SelectionRelation.ItemToStepResource;

                        // If no objects are selected, the relation is still set but selection
                        // stays null, and the caller then merges nothing.
                        TakeoffTableSelection itemInCurentSelection = DocTakeoff.CurrentSelection.Objects;
                        if (itemInCurentSelection.Count > 0)
                        {
                            var currentTakeoffSelection = new TakeoffSelection();
                            using (TakeoffSelectionHelper.PerformEdit(currentTakeoffSelection))
                            {
                                foreach (long item in itemInCurentSelection)
                                {
                                    long objectResourceId = TakeoffUtilities.GetObjectResourceID(currentId.Value, item);
                                    currentTakeoffSelection.ObjectResources.Add(objectResourceId);
                                }
                            }
                            outcome.selection = currentTakeoffSelection;
                        }
                    }
                }
            }
            else if (lastType == LcTkTableEnum.StepResource)
            {
                // The owning item of the previous step resource is computed once and shared by
                // both branches below.
                long lastItemId = TakeoffUtilities.GetItemIDbyStepResourceID(lastId.Value);
                if (currentType == LcTkTableEnum.eITEMS)
                {
                    // This is a lifted long/long? comparison, so a null currentId compares false
                    // and the relation stays None.
                    if (lastItemId == currentId)
                    {
                        outcome.relation = SelectionRelation.StepResourceToItem;

                        TakeoffTableSelection objectResourcesInCurentSelection = DocTakeoff.CurrentSelection.ObjectResources;
                        if (objectResourcesInCurentSelection.Count > 0)
                        {
                            var currentTakeoffSelection = new TakeoffSelection();
                            using (TakeoffSelectionHelper.PerformEdit(currentTakeoffSelection))
                            {
                                foreach (long objectResourceId in objectResourcesInCurentSelection)
                                {
                                    // Each object resource is resolved back to its object. Object
                                    // resources with no object id are skipped.
                                    long? objectID = CommonUtilities.GetObjectId(LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE, objectResourceId);
                                    if (objectID.HasValue)
                                    {
                                        currentTakeoffSelection.Objects.Add(objectID.Value);
                                    }
                                }
                            }
                            outcome.selection = currentTakeoffSelection;
                        }
                    }
                }
                else if (currentType == LcTkTableEnum.StepResource)
                {
                    // Switching between two step resources of the same item re-pairs each selected
                    // object with the new step resource. Example: an object resource that links
                    // object 7 to step resource 25 becomes GetObjectResourceID(26, 7) when step
                    // resource 26 is chosen.
                    long currentItemId = TakeoffUtilities.GetItemIDbyStepResourceID(currentId.Value);
                    if (lastItemId == currentItemId)
                    {
                        outcome.relation = SelectionRelation.StepResourceToStepResource;

                        TakeoffTableSelection objectResourcesInCurentSelection = DocTakeoff.CurrentSelection.ObjectResources;
                        if (objectResourcesInCurentSelection.Count > 0)
                        {
                            var currentTakeoffSelection = new TakeoffSelection();
                            using (TakeoffSelectionHelper.PerformEdit(currentTakeoffSelection))
                            {
                                foreach (long objectResourceId in objectResourcesInCurentSelection)
                                {
                                    long? objectID = CommonUtilities.GetObjectId(LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE, objectResourceId);
                                    if (objectID.HasValue)
                                    {
                                        long newObjectResourceId = TakeoffUtilities.GetObjectResourceID(currentId.Value, objectID.Value);
                                        currentTakeoffSelection.ObjectResources.Add(newObjectResourceId);
                                    }
                                }
                            }
                            outcome.selection = currentTakeoffSelection;
                        }
                    }
                }
            }
            return outcome;
        }

        /// <summary>
        /// Handles a row selected elsewhere in the workbook. Breakdown rows force resource view and
        /// item-side rows force item view. Setting IsItemView swaps the navigator and refreshes the
        /// panes before the row is routed. The comment entity is then moved to the row's type, id
        /// and index.
        /// </summary>
        public void OnSelectRowEvent(LcTkSelectRowEvent evt)
        {
            LcTkConfigTableEnum nRowType = evt.GetRowType();
            switch (nRowType)
            {
                case LcTkConfigTableEnum.eBs:
                case LcTkConfigTableEnum.eChildrenBs:
                    if (IsItemView)
                    {
                        IsItemView = false;
                    }
                    break;
                case LcTkConfigTableEnum.eItem:
                case LcTkConfigTableEnum.eChildrenSteps:
                case LcTkConfigTableEnum.eChildrenSteepResources:
                    if (!IsItemView)
                    {
                        IsItemView = true;
                    }
                    break;
                case LcTkConfigTableEnum.eStep:
                case LcTkConfigTableEnum.eStepResource:
                // Step and step resource rows, and any other type, leave the current view
                // unchanged.
                default:
                    break;
            }

            // Only eObject rows go to the objects pane. Every other type goes to the details pane
            // and the document selection, including the types that just switched the view.
            if (nRowType == LcTkConfigTableEnum.eObject)
            {
                HandleObjectSelectEvent(evt);
            }
            else
            {
                HandleNonObjectSelectEvent(evt);
            }

            LcTkConfigManager.Instance.ChangeCurrentCommentEntity(evt.GetRowType(), evt.GetRowId(), evt.GetIndex());
        }

        /// <summary>
        /// Tries the objects pane first. If that fails, it switches to item view, selects the
        /// object's owning item in the item tree so the objects pane loads that item's objects, and
        /// then tries once more.
        /// </summary>
        private void HandleObjectSelectEvent(LcTkSelectRowEvent evt)
        {
            bool bResult = TryHandleObjectSelectEvent(evt);
            if (!bResult)
            {
                if (!IsItemView)
                {
                    IsItemView = true;
                }

                long nItemId = TakeoffUtilities.GetItemIDbyObjectID(evt.GetRowId());

                // The search path has a single entry: the owning item in the items table.
                Collection<KeyValuePair<long, LcTkTableEnum>> searchPath = new Collection<KeyValuePair<long, LcTkTableEnum>> ();
                searchPath.Add(new KeyValuePair<long, LcTkTableEnum>(nItemId, LcTkTableEnum.eITEMS));
                SelectRowsinItemViewTree(searchPath);

                bResult = TryHandleObjectSelectEvent(evt);
            }
        }

        private bool TryHandleObjectSelectEvent(LcTkSelectRowEvent evt)
        {
            // Returns false when the navigator has no selected row, which makes
            // HandleObjectSelectEvent select the owning item first.
            if (CurrentNavigator.SelectedRow == null)
            {
                return false;
            }

            LcTkTableEnum type = TakeoffTableEnumConverter.Convert(evt.GetRowType());
            long id = evt.GetRowId();
            return ObjectsPane.SelectEntity(type, id);
        }

        private void HandleNonObjectSelectEvent(LcTkSelectRowEvent evt)
        {
            // If the details pane can't select the entity, the document's takeoff selection is
            // replaced with this row and the details pane is asked again.
            if (!HandleNonObjectSelectEventInRollupPane(evt))
            {
                HandleNonObjectSelectEventInLorravexPane(evt);
                HandleNonObjectSelectEventInRollupPane(evt);
            }
        }

        private bool HandleNonObjectSelectEventInRollupPane(LcTkSelectRowEvent evt)
        {
            if (CurrentNavigator.SelectedRow == null)
            {
                return false;
            }

            LcTkTableEnum type = TakeoffTableEnumConverter.Convert(evt.GetRowType());
            long id = evt.GetRowId();
            return DetailsPane.SelectEntity(type, id);
        }

        /// <summary>
        /// Inside one PerformEdit, it clears the selections of the six non-object tables and adds
        /// the row id to the table that matches the row type. Object and object resource selections
        /// are kept. It always returns true.
        /// </summary>
        private bool HandleNonObjectSelectEventInLorravexPane(LcTkSelectRowEvent evt)
        {
            TakeoffSelection selection = Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff().CurrentSelection;
            using (TakeoffSelectionHelper.PerformEdit(selection))
            {
                selection.ItemGroups.Clear();
                selection.Items.Clear();
                selection.Steps.Clear();
                selection.StepResources.Clear();
                selection.ResourceGroups.Clear();
                selection.Resources.Clear();
                TakeoffTableSelection rows = TakeoffSelectionHelper.GetTableSelection(selection, TakeoffTableEnumConverter.Convert(evt.GetRowType()));
                rows.Add(evt.GetRowId());
            }

            return true;
        }

        /// <summary>
        /// Also called with a null sender from the IsItemView setter. In that case sender never
        /// equals m_item_navigator, so no synchronization is computed on a view switch. It returns
        /// early until both panes exist.
        /// </summary>
        private void OnNavigatorSelectionChanged(object sender, EventArgs args)
        {
            if (DetailsPane == null || ObjectsPane == null)
            {
                return;
            }

            if (CurrentNavigator.SelectedRow != null)
            {
                long? id = (long)CurrentNavigator.SelectedRow[TreeTableEnum.ID.ToString()];
                LcTkTableEnum type = (LcTkTableEnum)CurrentNavigator.SelectedRow[TreeTableEnum.Type.ToString()];

                SelectionSynchronizationResult selectionSynchronization = null;
                // Synchronization is computed before m_last_selection is overwritten below,
                // because it compares the previous row with the new one. It only runs in item view
                // when the item navigator raised the event.
                if (IsItemView && sender == m_item_navigator)
                {
                    // will synchronize the selections in IV and SR if user clicks an Item or a StepResource in IV
                    selectionSynchronization = GetSelectionSynchronization(m_last_selection.Id, m_last_selection.Type, id, type);
                }

                DetailsPane.UpdateDetails(id, type);
                bool bStepFootInDetailsPane = false;
                // For a selected item group, the grid is scanned for an item-group row whose
                // LogicParent equals the id, meaning the group has child groups. Deleted and
                // detached rows are skipped before their values are read. Example: group 4 is
                // selected and a group row has LogicParent "4", so the objects pane is cleared
                // instead of loaded.
                if (type == LcTkTableEnum.eITEM_GROUPS && id.HasValue)
                {
                    foreach (DataRow item in CurrentNavigator.GridTable.Rows)
                    {
                        if (item.RowState != DataRowState.Deleted && item.RowState != DataRowState.Detached)
                        {
                            if ((LcTkTableEnum)item[TreeTableEnum.Type.ToString()] == LcTkTableEnum.eITEM_GROUPS)
                            {
                                long parentId = -1;
                                // LogicParent is parsed from its string form. A DBNull cell gives
                                // an empty string, which fails TryParse and never matches.
                                if (Int64.TryParse(item[TreeTableEnum.LogicParent.ToString()].ToString(), out parentId))
                                {
                                    if (parentId == id)
                                    {
                                        bStepFootInDetailsPane = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (bStepFootInDetailsPane)
                {
                    // Resetting m_last_selection to INVALID makes the next call's synchronization
                    // return None.
                    ObjectsPane.UpdateDetails(null, LcTkTableEnum.INVALID);
                    m_last_selection.Update(null, LcTkTableEnum.INVALID);
                }
                else
                {
                    ObjectsPane.UpdateDetails(id, type);
                    if (selectionSynchronization != null)
                    {
                        if (selectionSynchronization.relation != SelectionRelation.None &&
                            selectionSynchronization.selection != null)
                        {
                            // Only the table shown by the objects pane is merged. The rows are
                            // added to the document's current selection with AddRange, so existing
                            // entries stay.
                            using (TakeoffSelectionHelper.PerformEdit(DocTakeoff.CurrentSelection))
                            {
                                LcTkTableEnum tableType = (ObjectsPane.DataBuilder as WorkbookObjectsTableBuilder).GetTableNameSqlText();
                                TakeoffTableSelection ss = TakeoffSelectionHelper.GetTableSelection(
                                    DocTakeoff.CurrentSelection, tableType);
                                ss.AddRange(TakeoffSelectionHelper.GetTableSelection(
                                    selectionSynchronization.selection, tableType));
                            }
                        }
                    }
                    // Recorded after the merge, so the next selection change compares against this
                    // row.
                    m_last_selection.Update(id, type);
                }
            }
            else
            {
                // With no selected row, both panes are cleared and the previous-selection record
                // is reset.
                DetailsPane.UpdateDetails(null, LcTkTableEnum.INVALID);
                ObjectsPane.UpdateDetails(null, LcTkTableEnum.INVALID);
                m_last_selection.Update(null, LcTkTableEnum.INVALID);
            }

            // Markup visibility is refreshed on every path past the null-pane check.
            OnTakeoff2DMarkupVisibleAffectedByItemTreeSelection();
        }

        /// <summary>
        /// Tree-table edits are copied into the unbound pane grids. A FullBreakdownString change on
        /// an item row updates the objects pane breakdowns. The same change on a resource row
        /// updates the matching step resource rows in the details pane. A Name change on a resource
        /// row renames the object resource rows in the objects pane. Detached rows are ignored.
        /// </summary>
        private void OnTreeTableColumnChanged(object sender, DataColumnChangeEventArgs args)
        {
            if (args.Row.RowState == DataRowState.Detached)
            {
                return;
            }

            // as tree table is not binded to items view grid, we need to update members of items view table after changes
            if (args.Column.ColumnName == TreeTableEnum.FullBreakdownString.ToString())
            {
                if ((LcTkTableEnum)args.Row[TreeTableEnum.Type.ToString()] == LcTkTableEnum.eITEMS)
                {
                    if (ObjectsPane != null && ((WorkbookGridTableBuilder)ObjectsPane.DataBuilder).GetTableNameSqlText() != LcTkTableEnum.INVALID)
                    {
                        long flodrId = (long)args.Row[TreeTableEnum.ID.ToString()];
                        // When the objects pane shows an item group, only the objects under this
                        // item are updated, and only if the item's logic parent is that group.
                        // Otherwise every row is updated when the pane's entity resolves to this
                        // item. GetItemId gives -1 for other types, which never matches.
                        if (ObjectsPane.EntityType == LcTkTableEnum.eITEM_GROUPS)
                        {
                            var parentId = args.Row[TreeTableEnum.LogicParent.ToString()];
                            if (parentId != DBNull.Value && ObjectsPane.EntityId == (long)parentId)
                            {
                                // ProposedValue carries the new breakdown being written to the
                                // tree row.
                                UpdateObjectsParentBS(flodrId, (BreakdownObject)args.ProposedValue);
                            }
                        }
                        else if (flodrId == GetItemId(ObjectsPane.EntityType, ObjectsPane.EntityId.Value))
                        {
                            UpdateObjectsParentBS(null, (BreakdownObject)args.ProposedValue);
                        }
                    }
                }
                else if ((LcTkTableEnum)args.Row[TreeTableEnum.Type.ToString()] == LcTkTableEnum.eRESOURCES)
                {
                    if (DetailsPane != null && DetailsPane.GridTable != null)
                    {
                        foreach (DataRow item in DetailsPane.GridTable.Rows)
                        {
                            LcTkTableEnum type = WorkbookGridTableBuilder.GetRowType(item);
                            if (type == LcTkTableEnum.StepResource)
                            {
                                // ResourceId is parsed from its string form and compared with the
                                // tree row's id. Each matching row gets its own copy of the
                                // breakdown, and AcceptChanges leaves the row Unchanged rather
                                // than marked as edited.
                                long objectFolderId = long.Parse(item[DocTakeoff.StepResources.ResourceId.Name].ToString());
                                if (objectFolderId == (long)args.Row[TreeTableEnum.ID.ToString()])
                                {
                                    item[WorkbookGridTableBuilder.ExtensionField.FullBS.ToString() + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Value.ToString()] =
                                        new BreakdownObject((BreakdownObject)args.ProposedValue);
                                    item.AcceptChanges();
                                }
                            }
                        }
                    }
                }
            }

            // Independent of the block above and checked for every column change; it acts only on
            // resource Name edits.
            if ((LcTkTableEnum)args.Row[TreeTableEnum.Type.ToString()] == LcTkTableEnum.eRESOURCES)
            {
                if (args.Column.ColumnName == TreeTableEnum.Name.ToString())
                {
                    if (ObjectsPane != null && DetailsPane != null && DetailsPane.GridDataBuilder.GetTableNameSqlText() == LcTkTableEnum.StepResource)
                    {
                        // Only the first details row is read: its ResourceId decides whether the
                        // renamed resource is the one on display.
                        long objectResourceId = long.Parse(DetailsPane.GridTable.Rows[0][DocTakeoff.StepResources.ResourceId.Name].ToString());
                        if (objectResourceId == (long)args.Row[TreeTableEnum.ID.ToString()])
                        {
                            foreach (DataRow item in ObjectsPane.GridTable.Rows)
                            {
                                LcTkTableEnum type = WorkbookGridTableBuilder.GetRowType(item);
                                if (type == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
                                {
                                    // Every object resource row in the objects pane receives the
                                    // new name in the column at ExtensionFieldStrings[8].
                                    item[WorkbookGridTableBuilder.ExtensionFieldStrings[8]] = args.Row[TreeTableEnum.Name.ToString()].ToString();
                                    item.AcceptChanges();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the FullBS_&lt;suffix&gt; column of objects-pane rows from parentBS plus each
        /// row's own WBS_&lt;suffix&gt; string. With an itemId, only rows whose Parent cell matches
        /// it are changed; with null, every row is changed. An empty grid returns at once.
        /// </summary>
        private void UpdateObjectsParentBS(long? itemId, BreakdownObject parentBS)
        {
            if (ObjectsPane.GridTable.Rows.Count <= 0)
            {
                return;
            }

            string breakdowns = WorkbookGridTableBuilder.ExtensionField.FullBS.ToString()
                                + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Value.ToString();

            string breakdownstring = DocTakeoff.Objects.WBS.Name + "_"
                                     + WorkbookGridTableBuilder.ConfigColumnSuffix.Value.ToString();

            if (itemId != null)
            {
                foreach (DataRow row in ObjectsPane.GridTable.Rows)
                {
                    // The comparison is on strings, so item 12 matches a Parent cell whose text is
                    // "12".
                    if (row[DocTakeoff.Objects.Parent.Name].ToString() == itemId.ToString())
                    {
                        row[breakdowns] = new BreakdownObject(parentBS, row[breakdownstring].ToString());
                        row.AcceptChanges();
                    }
                }
            }
            else
            {
                foreach (DataRow row in ObjectsPane.GridTable.Rows)
                {
                    row[breakdowns] = new BreakdownObject(parentBS, row[breakdownstring].ToString());
                    row.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Maps an item, step or step resource id to its owning item id, and returns -1 for any
        /// other table. Example: a step resource id goes through GetItemIDbyStepResourceID.
        /// </summary>
        private long GetItemId(LcTkTableEnum table, long id)
        {
            if (table == LcTkTableEnum.eITEMS)
            {
                return id;
            }
            else if (table == LcTkTableEnum.LcTkTableStep)
            {
                return TakeoffUtilities.GetItemIDbyStepID(id);
            }
            else if (table == LcTkTableEnum.StepResource)
            {
                return TakeoffUtilities.GetItemIDbyStepResourceID(id);
            }

            return -1;
        }
        #endregion

        #region Private properties

        /// <summary>
        /// The item view navigator view model.
        /// </summary>
        public WorkbookItemTreeVM ItemNavigator
        {
            get
            {
                return m_item_navigator;
            }
            // PropertyChanged is raised only when a different navigator reference is assigned.
            private set
            {
                if (value != m_item_navigator)
                {
                    m_item_navigator = value;
                    OnPropertyChanged(Gui.Utilities.PropertyUtils.GetName(() => ItemNavigator));
                }
            }
        }

        /// <summary>
        /// The Resource View navigator view model.
        /// </summary>
        public WorkbookItemTreeVM ResourceNavigator
        {
            get
            {
                return m_resource_navigator;
            }
            private set
            {
                if (value != m_resource_navigator)
                {
                    m_resource_navigator = value;
                    OnPropertyChanged(Gui.Utilities.PropertyUtils.GetName(() => ResourceNavigator));
                }
            }
        } 

        /// <summary>
        /// The current item view navigator view model.
        /// </summary>
        public WorkbookItemTreeVM CurrentNavigator
        {
            get
            {
                return m_current_navigator;
            }
            private set
            {
                if (value != m_current_navigator)
                {
                    m_current_navigator = value;
                    OnPropertyChanged(Gui.Utilities.PropertyUtils.GetName(() => CurrentNavigator));
                }
            }
        }

        /// <summary>
        /// True if the view is set to item view.
        /// </summary>
        public bool IsItemView
        {
            get
            {
                return m_is_item_view;
            }
            // On a real change, CurrentNavigator is swapped first, because
            // OnNavigatorSelectionChanged reads its selected row to reload both panes. After that,
            // the view commands are re-evaluated, comment entities are cleared once the document
            // is set up, and the markup tool is ended and its enable and visibility state
            // refreshed.
            set
            {
                if (value != m_is_item_view)
                {
                    m_is_item_view = value;
                    OnPropertyChanged(Gui.Utilities.PropertyUtils.GetName(() => IsItemView));

                    CurrentNavigator = m_is_item_view ? ItemNavigator : ResourceNavigator;
                    // Refreshes the panes for the newly current navigator. The null sender also
                    // skips the item/step-resource synchronization.
                    this.OnNavigatorSelectionChanged(null, null);

                    // Update the views enable/disable state
                    SwitchNavigationView.RaiseCanExecuteChanged();
                    SelectModelItemForNavigationPane.RaiseCanExecuteChanged();
                    SelectModelItemForToolbar.RaiseCanExecuteChanged();
                    SelectAllTakeoffs.RaiseCanExecuteChanged();
                    
                    if (DocTakeoff != null && HasSetUp)
                    {
                        TakeoffCommentUtility.ClearCommentEntity();
                    }

                    EndMarkupTool(true);
                    OnMarkupToolEnableChanged();
                    OnLockItemMarkupVisibilityChanged();
                }
            }
        }

        /// <summary>
        /// The command to switch to item view mode
        /// </summary>
        public DelegateCommand<object> SwitchNavigationView
        {
            get
            {
                // Created once and reused. The parameter is parsed as a boolean string, so "True"
                // selects item view and "False" selects resource view.
                if (m_switch_navigation_view == null)
                {
                    m_switch_navigation_view = new DelegateCommand<object>(
                        (object p) =>
                        {
                            if (p != null)
                            {
                                // TryParse overwrites this initial value. When parsing fails,
                                // nothing happens.
                                bool bIsItemView = true;
                                if (Boolean.TryParse(p.ToString(), out bIsItemView))
                                {
                                    // Switching only when the value differs keeps the three pane
                                    // command refreshes from running on a no-op.
                                    if (bIsItemView != IsItemView)
                                    {
                                        IsItemView = bIsItemView;
                                        TakeoffCommandRaiseCanExecuteChanged();
                                        RaiseDetailsPaneTakeoffCommandCanExecuteChanged();
                                        RaiseObjectsPaneTakeoffCommandCanExecuteChanged();
                                    }
                                }
                            }
                        },
                        (object p) =>
                        {
                            // CanExecute is false for a null or unparsable parameter, and false
                            // when it already matches the current view. Example: "False" while in
                            // item view returns true.
                            bool bIsItemView = true;

                            if (p != null && Boolean.TryParse(p.ToString(), out bIsItemView))
                            {
                                if (bIsItemView != IsItemView)
                                {
                                    return true;
                                }
                            }

                            return false;
                        }
                    );
                }

                return m_switch_navigation_view;
            }
        }
        #endregion

        #region Document event handler & callback

        /// <summary>
        /// Does nothing when the model has no items. Otherwise it re-evaluates the
        /// binding-to-selected flag and the model-dependent commands.
        /// </summary>
        private void OnDocumentSelectionChanged(object sender, EventArgs e)
        {
            if (CommonUtilities.GetModelItemSize() > 0)
            {
                // update binding-to-selected checkbox state
                IsBindingToSelectedCommand = ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection);
                ModelTakeoffToSelected.RaiseCanExecuteChanged();
                ModelTakeoffToNew.RaiseCanExecuteChanged();  
                AddOrUpdateViewpoint.RaiseCanExecuteChanged();
                SelectModelItemForToolbar.RaiseCanExecuteChanged();
                SelectModelItemForNavigationPane.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Both flags are reset and then recomputed. Example: when the item tree does not hold a
        /// single actual item and the selection has three step resources but no groups, items or
        /// steps, IsStepResource becomes true and IsItemOrStepResource stays false.
        /// </summary>
        private void OnTakeoffSelectionChanged(object sender, EventArgs args)
        {
            IsStepResource = false;
            IsItemOrStepResource = false;

            IsBindingToSelectedCommand = ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection);

            if (BaseTakeoff.HaveSingleActualIteminItemViewTree())
            {
                IsItemOrStepResource = true;
                if (DocTakeoff.CurrentSelection.StepResources.Count > 0)
                {
                    IsStepResource = true;
                }
            }
            else if (DocTakeoff.CurrentSelection.StepResources.Count > 0 && DocTakeoff.CurrentSelection.ItemGroups.Count == 0
                && DocTakeoff.CurrentSelection.Items.Count == 0 && DocTakeoff.CurrentSelection.Steps.Count == 0)
            {
                IsStepResource = true;
            }

            // update command execution state
            AddOrUpdateViewpoint.RaiseCanExecuteChanged();
            SelectModelItemForNavigationPane.RaiseCanExecuteChanged();
            SelectAllTakeoffs.RaiseCanExecuteChanged();

            TakeoffCommandRaiseCanExecuteChanged();
        }
        #endregion

        /// <summary>
        /// A selection change in the objects pane only re-evaluates the toolbar select command and
        /// SelectRow.
        /// </summary>
        private void OnObjectsPaneSelectionChanged(object sender, EventArgs e)
        {
            SelectModelItemForToolbar.RaiseCanExecuteChanged();
            SelectRow.RaiseCanExecuteChanged();
        }

    }
}
