/*
 * Keeps a tree grid's selected rows and a shared takeoff selection in step, in both directions.
 * FillData first copies the shared selection into the grid, then subscribes to the selection's
 * Changed event and to the grid table's row and column events; ClearLastSession removes those
 * handlers and rebuilds the root view. Table events drive the collapse helper around inserts,
 * deletes and parent moves, and record the affected rows in three lists. The two selection
 * handlers share one flag, so a change made by one is not echoed back through the other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using Autodesk.Pelvotor.Api.Takeoff;
using Syncfusion.Windows.Controls.Grid;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.TakeoffPlugin.Presenter;
using Autodesk.Pelvotor.TakeoffPlugin.View;
using Data = Autodesk.Pelvotor.Api.Data;
using Interop = Autodesk.Pelvotor.Api.Interop;
using System.Data;
using System.Windows;
using Autodesk.Pelvotor.TakeoffPlugin.ViewModels;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class TreeViewBaseVM : TableViewBaseVM
    {
        #region Members

        /// <summary>
        /// Same object the base receives; kept here because it resolves an (id, table) pair into a
        /// row of its Table, which most methods below rely on.
        /// </summary>
        private TreeTableBuilder m_tree_table_builder;
        private DataView m_data_view;
        /// <summary>
        /// Reentrancy guard shared by OnTakeoffSelectionChanged and OnSelectionChanged; while it is
        /// true, a selection update caused by the other handler is ignored.
        /// </summary>
        private bool m_internal_selection_changed;
        /// <summary>
        /// A hash set, so the Contains check in OnTableRowAdded is constant time; the two lists
        /// below are searched linearly.
        /// </summary>
        private ICollection<DataRow> m_added_rows = new HashSet<DataRow>();
        private List<DataRow> m_deleted_rows = new List<DataRow>();
        private List<DataRow> m_parent_changed_rows = new List<DataRow>();
        private ObservableCollection<TreeExpandItem> m_expand_items;
        private GridTreeControlAttachedProperty.GridTreeCollapseHelper m_tree_collapse_helper;
        private GridTreeControlAttachedProperty.GridTreeVMHelper m_grid_tree_vm_helper;

        #endregion

        public TreeViewBaseVM(TreeTableBuilder builder)
            : base(builder)
        {
            m_tree_table_builder = builder;
        }

        #region Public Methods

        /// <summary>
        /// Runs before records are removed. Rows of deleted records leave the grid selection here,
        /// so the selection holds no rows for deleted records. Only DeletedRow changes are acted
        /// on, and a null change list does nothing.
        /// </summary>
        public virtual void BeforeDatabaseChange(DatabaseChangedEventList args)
        {
            if (args.Changes == null)
                return;

            // The clear and remove calls below sit inside one PerformEdit scope that ends when the
            // using block is disposed.
            using (UnSafeEditableSelectedRows.PerformEdit())
            {
                foreach (TakeoffDatabaseChange change in args.Changes)
                {
                    if (change.ChangedType != Data.DatabaseChangeTypes.DeletedRow)
                        continue;

                    Interop.LcTkTableEnum table = change.TableType;

                    // Null when the tree table has no row for that id and table, for example when
                    // the record was never shown; such changes are skipped.
                    DataRow row = m_tree_table_builder.GetRowFromTable(m_tree_table_builder.Table, change.RowId, 
                        table);

                    if (row != null)
                        RemoveRowFromSelection(row);
                }
            }
        }

        // DataRow to DataRowView
        public DataRowView GetDataRowViewFromTable(long row_id, Interop.LcTkTableEnum table_enum)
        {
            // Yields null when no row matches, or when the row cannot be turned into a view.
            DataRow row = m_tree_table_builder.GetRowFromTable(m_tree_table_builder.Table, row_id, table_enum);
            DataRowView row_view = null;

            if (row != null)
            {
                row_view = ConvertRowToRowView(row);
            }

            return row_view;
        }

        public virtual void AfterDatabaseChange(DatabaseChangedEventList args)
        {
            CollapseHelper.RaiseAfterDatabaseChange();
        }

        /// <summary>
        /// The initial call flags all six table types with a null sender, so rows already selected
        /// elsewhere appear selected in the grid. It runs before the handler is attached, so this
        /// first sync is not also triggered through the event.
        /// </summary>
        public override void FillData(Data.PelvotorConnection connection)
        {
            base.FillData(connection);

            TakeoffSelectionChangeEventArgs args = new TakeoffSelectionChangeEventArgs();
            args.SelectionChanged = TakeoffTableType.ResourceGroups | TakeoffTableType.Resources |
                TakeoffTableType.ItemGroups | TakeoffTableType.Items |
                TakeoffTableType.Steps | TakeoffTableType.StepResources;
            OnTakeoffSelectionChanged(null, args);

            m_take_off_selection.Changed += OnTakeoffSelectionChanged;
            
            GridTable.ColumnChanging += OnTableColumnChanging;
            GridTable.RowChanging += OnTableRowChanging;
            GridTable.RowChanged += OnTableRowChanged;
        }

        /// <summary>
        /// Handlers come off before base.ClearLastSession so no table or selection event reaches
        /// this object while the base resets. UpdateRootRowsView then runs against whatever
        /// GridTable is left and returns early if it is null.
        /// </summary>
        public override void ClearLastSession()
        {
            if (GridTable != null)
            {
                GridTable.RowChanged -= OnTableRowChanged;
                GridTable.RowChanging -= OnTableRowChanging;
                GridTable.ColumnChanging -= OnTableColumnChanging;
            }

            m_take_off_selection.Changed -= OnTakeoffSelectionChanged;

            base.ClearLastSession();

            UpdateRootRowsView();
        }

        /// <summary>
        /// ColumnChanging fires before the value is stored, so the row still holds the old
        /// LogicParent. Example: moving a row from parent 5 to parent 7 collapses rows 5 and 7 and
        /// records the row once in ParentChangedRows.
        /// </summary>
        void OnTableColumnChanging(object sender, DataColumnChangeEventArgs args)
        {
            DataRow row = args.Row;
            string column_name = args.Column.ColumnName;

            // A detached row is not in the table yet; new rows are handled by OnTableRowAdding
            // instead.
            if (row.RowState == DataRowState.Detached)
                return;

            if (column_name == TreeTableEnum.LogicParent.ToString())
            {
                // A DBNull cell gives null here, so a move to or from the root level only
                // collapses the side that has a parent.
                long? oldValue = row[TreeTableEnum.LogicParent.ToString()] as long?;
                long? newValue = args.ProposedValue as long?;

                if (oldValue != newValue)
                {
                    // Both lookups use the row's current LogicParentType column for the parent's
                    // table type.
                    if (oldValue.HasValue)
                        CollapseHelper.RaiseCollapse(m_tree_table_builder.GetRowFromTable(m_tree_table_builder.Table, 
                            oldValue.Value, (Autodesk.Pelvotor.Api.Interop.LcTkTableEnum)row[TreeTableEnum.LogicParentType.ToString()]));

                    if (newValue.HasValue)
                        CollapseHelper.RaiseCollapse(m_tree_table_builder.GetRowFromTable(m_tree_table_builder.Table, 
                            newValue.Value, (Autodesk.Pelvotor.Api.Interop.LcTkTableEnum)row[TreeTableEnum.LogicParentType.ToString()]));

                    if (!ParentChangedRows.Contains(row))
                        ParentChangedRows.Add(row);
                }
            }
        }

        /// <summary>
        /// RowChanging fires before the row enters the table and RowChanged after it; only the Add
        /// action is acted on in either.
        /// </summary>
        void OnTableRowChanging(object sender, DataRowChangeEventArgs args)
        {
            DataRowAction action = args.Action;

            if (action == DataRowAction.Add)
                OnTableRowAdding(args.Row);
        }

        void OnTableRowChanged(object sender, DataRowChangeEventArgs args)
        {
            DataRowAction action = args.Action;

            if (action == DataRowAction.Add)
                OnTableRowAdded(args.Row);
        }

        /// <summary>
        /// Collapses the parent before the child appears. Root rows, whose LogicParent is DBNull,
        /// need no parent collapse.
        /// </summary>
        protected virtual void OnTableRowAdding(DataRow row)
        {
            if (row[TreeTableEnum.LogicParent.ToString()] is DBNull)
                return;

            DataRow parentRow = m_tree_table_builder.GetRowFromTable(m_tree_table_builder.Table, (long)row[TreeTableEnum.LogicParent.ToString()],
                (Interop.LcTkTableEnum)row[TreeTableEnum.LogicParentType.ToString()]);

            if (parentRow != null)
                CollapseHelper.RaiseCollapse(parentRow);
        }

        /// <summary>
        /// Insert notification comes first, then the row is recorded once in AddedRows.
        /// </summary>
        protected virtual void OnTableRowAdded(DataRow row)
        {
            CollapseHelper.RaiseAfterInsert();

            if (!AddedRows.Contains(row))
                AddedRows.Add(row);
        }

        /// <summary>
        /// For a row with a parent, the helper is told about the delete before the parent is
        /// collapsed. BeforeDelete is raised even when the parent row cannot be found; root rows
        /// raise none of these. Every deleted row is recorded once before the base handler runs.
        /// </summary>
        protected override void OnTableRowDeleting(object sender, DataRowChangeEventArgs args)
        {
            DataRow row = args.Row;

            if (!(row[TreeTableEnum.LogicParent.ToString()] is DBNull))
            {
                DataRow parentRow = m_tree_table_builder.GetRowFromTable(m_tree_table_builder.Table,
                    (long)row[TreeTableEnum.LogicParent.ToString()], (Interop.LcTkTableEnum)row[TreeTableEnum.LogicParentType.ToString()]);

                if (parentRow != null)
                {
                    CollapseHelper.RaiseBeforeCollapseThenDelete(row);

                    CollapseHelper.RaiseCollapse(parentRow);
                }

                CollapseHelper.RaiseBeforeDelete(row);
            }

            if (!DeletedRows.Contains(row))
                DeletedRows.Add(row);

            base.OnTableRowDeleting(sender, args);
        }

        /// <summary>
        /// Copies the shared selection into the grid's selected rows.
        /// </summary>
        protected void OnTakeoffSelectionChanged(object sender, TakeoffSelectionChangeEventArgs args)
        {
            bool changed = false;

            if (m_internal_selection_changed == true)
                return;

            m_internal_selection_changed = true;

            TakeoffTableSelection selection = null;
            DataRow row = null;

            // First pass only checks whether any table known to the builder has a selection whose
            // TableType overlaps the changed flags; the first match is enough.
            foreach (Interop.LcTkTableEnum key in m_tree_table_builder.SortedDescriptions)
            {
                selection = GetTableSelection(key);

                if (selection != null && (args.SelectionChanged & selection.TableType) != TakeoffTableType.None)
                {
                    changed = true;
                    break;
                }
            }

            // When something matched, the grid selection is rebuilt from all tables, not just the
            // changed ones. Example: flags of Items alone still re-add the selected item groups
            // and steps. Table order follows SortedDescriptions.
            if (changed)
            {
                using (UnSafeEditableSelectedRows.PerformEdit())
                {
                    UnSafeEditableSelectedRows.Clear();

                    foreach (Interop.LcTkTableEnum key in m_tree_table_builder.SortedDescriptions)
                    {
                        selection = GetTableSelection(key);

                        if (selection != null)
                        {
                            foreach (long id in selection)
                            {
                                row = m_tree_table_builder.GetRowFromTable(m_tree_table_builder.Table, id, key);

                                if (row != null)
                                {
                                    DataRowView item = ConvertRowToRowView(row);

                                    if (item != null)
                                        UnSafeEditableSelectedRows.Add(item);
                                }
                            }
                        }
                    }
                }

                // Runs outside the edit scope, after the selected rows are final.
                UpdateCommentToSelectedRow();

                TakeoffEvents.Instance.RaiseNavigationTreeVMSelectedRowsChangedEvent(this, args);
            }

            m_internal_selection_changed = false;
        }

        protected virtual void UpdateCommentToSelectedRow()
        {
            // Method stub, can be override later if needed
        }

        /// <summary>
        /// Copies the grid selection into the shared selection. The base handler runs before the
        /// guard check, so it also runs for changes this class made itself.
        /// </summary>
        protected override void OnSelectionChanged(object sender, GridTreeSelectionChangedEventArgs args)
        {
            base.OnSelectionChanged(sender, args);

            if (m_internal_selection_changed == true)
                return;

            m_internal_selection_changed = true;

            // BeginEdit and EndEdit bracket every change below into one edit of the shared
            // selection.
            m_take_off_selection.BeginEdit();

            foreach (object removedItem in args.RemovedItems)
            {
                DataRowView view = (DataRowView)removedItem;

                // Fields of a deleted DataRow cannot be read through the default version, so those
                // rows are skipped here and in the loops below.
                if (view.Row.RowState == DataRowState.Deleted || view.Row.RowState == DataRowState.Detached)
                    continue;

                Interop.LcTkTableEnum type = (Interop.LcTkTableEnum)view[TreeTableEnum.Type.ToString()];
                long id = (long)view[TreeTableEnum.ID.ToString()];
                TakeoffTableSelection tableSelection = GetTableSelection(type);
               
                // A table type with no mapped selection gives null and is ignored.
                if (tableSelection != null)
                    tableSelection.Remove(id);
            }

            foreach (object addedItem in args.AddedItems)
            {
                DataRowView view = (DataRowView)addedItem;

                // Skip rows that are marked for deletion or detached
                if (view.Row.RowState == DataRowState.Deleted || view.Row.RowState == DataRowState.Detached)
                    continue;

                Interop.LcTkTableEnum type = (Interop.LcTkTableEnum)view[TreeTableEnum.Type.ToString()];
                long id = (long)view[TreeTableEnum.ID.ToString()];
                TakeoffTableSelection tableSelection = GetTableSelection(type);

                if (tableSelection != null)
                    tableSelection.Add(id);
            }

            // Outside the workbook resource tree, selected step-resource rows also set the
            // resource selection, using their ResourceId column.
            if (DataBuilder is WorkbookResourceTreeBuilder == false)
            {
                // Process resources if we have any selected
                List<long> resources = new List<long>();

                foreach (object selectedItem in SelectedRows)
                {
                    DataRowView view = (DataRowView)selectedItem;

                    if (view.Row.RowState == DataRowState.Deleted || view.Row.RowState == DataRowState.Detached)
                        continue;

                    Interop.LcTkTableEnum type = (Interop.LcTkTableEnum)view[TreeTableEnum.Type.ToString()];
                    long id = (long)view[TreeTableEnum.ID.ToString()];

                    if (type == Interop.LcTkTableEnum.StepResource)
                    {
                        // TryParse always assigns id2, so this initial value never reaches the
                        // list. A null or non-numeric ResourceId fails the parse and that row adds
                        // nothing.
                        long id2 = -2147483648L;

                        if (long.TryParse(view[TreeTableEnum.ResourceId.ToString()].ToString(), out id2))
                            resources.Add(id2);
                    }
                }

                // Resources is replaced, and resource groups cleared, only when at least one id
                // was found. Example: step resources with ResourceId 12 and 40 give Resources [12,
                // 40] and no resource groups.
                if (resources.Count > 0)
                {
                    m_take_off_selection.ResourceGroups.Clear();
                    m_take_off_selection.Resources.Clear();
                    m_take_off_selection.Resources.AddRange(resources);
                }
            }

            m_take_off_selection.EndEdit();

            // The guard is cleared before UpdateCommentToSelectedRow, so that override runs with
            // the flag already reset.
            m_internal_selection_changed = false;

            UpdateCommentToSelectedRow();

            // Writes the count of each shared selection list to the trace output after every
            // grid-driven change.
            Trace.WriteLine("==================================");
            Trace.WriteLine(string.Format("ItemGroups : {0}", this.m_take_off_selection.ItemGroups.Count));
            Trace.WriteLine(string.Format("Items : {0}", this.m_take_off_selection.Items.Count));
            Trace.WriteLine(string.Format("Steps : {0}", this.m_take_off_selection.Steps.Count));
            Trace.WriteLine(string.Format("StepResources : {0}", this.m_take_off_selection.StepResources.Count));
            Trace.WriteLine(string.Format("Resources : {0}", this.m_take_off_selection.Resources.Count));
            Trace.WriteLine(string.Format("ResourceGroups : {0}", this.m_take_off_selection.ResourceGroups.Count));
            Trace.WriteLine("==================================");
        }

        /// <summary>
        /// The four selection-derived properties below depend only on SelectedRows and SelectedRow,
        /// so they are raised along with the base's own notifications.
        /// </summary>
        protected override void NotifySelectionRelatedProperties()
        {
            base.NotifySelectionRelatedProperties();

            OnPropertyChanged(PropertyUtils.GetName(() => IsEmptySelection));
            OnPropertyChanged(PropertyUtils.GetName(() => IsMultiSelection));
            OnPropertyChanged(PropertyUtils.GetName(() => IsSingleSelection));
            OnPropertyChanged(PropertyUtils.GetName(() => SelectionType));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps a table type to its list in the shared selection; any other type gives null, and
        /// every caller skips null.
        /// </summary>
        private TakeoffTableSelection GetTableSelection(Interop.LcTkTableEnum tableName)
        {
            switch (tableName)
            {
                case Interop.LcTkTableEnum.eITEM_GROUPS:
                    return m_take_off_selection.ItemGroups;

                case Interop.LcTkTableEnum.eITEMS:
                    return m_take_off_selection.Items;

                case Interop.LcTkTableEnum.LcTkTableStep:
                    return m_take_off_selection.Steps;

                case Interop.LcTkTableEnum.StepResource:
                    return m_take_off_selection.StepResources;

                case Interop.LcTkTableEnum.eRESOURCES:
                    return m_take_off_selection.Resources;

                case Interop.LcTkTableEnum.eRESOURCE_GROUPS:
                    return m_take_off_selection.ResourceGroups;

                default:
                    // LcTkAnyTableEnum
                    return null;
            }
        }

        /// <summary>
        /// Combined or non-table flags such as All, None, Planning and Cutting give null, and so
        /// does any value not listed.
        /// </summary>
        private string GetTableNameFromSelectionType(TakeoffTableType selectionType)
        {
            switch (selectionType)
            {
                case TakeoffTableType.ItemGroups:
                    return this.DocTakeoff.ItemGroups.DbTableName;

                case TakeoffTableType.Items:
                    return this.DocTakeoff.Items.DbTableName;

                case TakeoffTableType.ResourceGroups:
                    return this.DocTakeoff.ResourceGroups.DbTableName;

                case TakeoffTableType.Resources:
                    return this.DocTakeoff.Resources.DbTableName;

                case TakeoffTableType.StepResources:
                    return this.DocTakeoff.StepResources.DbTableName;

                case TakeoffTableType.Steps:
                    return this.DocTakeoff.Steps.DbTableName;

                case TakeoffTableType.All:
                case TakeoffTableType.None:
                case TakeoffTableType.Planning:
                case TakeoffTableType.Cutting:
                    return null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Gives null for a null row, so callers that use the result without a check depend on
        /// having a non-null row.
        /// </summary>
        private TreeExpandItem CreateExpandItemForRow(DataRow row)
        {
            if (row == null)
                return null;

            TreeExpandItem item = new TreeExpandItem();

            item.RowToOperate = row;

            return item;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Selects the row, then replaces any pending ExpandItems with one request to start editing
        /// the cell at column_index. Returns false only for a null row.
        /// </summary>
        public bool BeginEditForRow(DataRow row, int column_index, bool remove_old_selections)
        {
            if (row == null)
                return false;

            TreeExpandItem item = null;

            using (UnSafeEditableSelectedRows.PerformEdit())
            {
                if (remove_old_selections)
                    UnSafeEditableSelectedRows.Clear();

                DataRowView row_view = ConvertRowToRowView(row);

                // FindItemInSelection prevents the same row from being added twice when the old
                // selection is kept.
                if (row_view != null && FindItemInSelection(row) == null)
                    UnSafeEditableSelectedRows.Add(row_view);
            }
            
            // Clearing first leaves this edit request as the only pending item.
            ExpandItems.Clear();

            item = CreateExpandItemForRow(row);

            item.BeginEditRow = true;
            item.OperateOnRowItself = false; 
            item.ColumnIndexForCell = column_index;
            ExpandItems.Add(item);

            return true;
        }

        /// <summary>
        /// Always returns true. Rows without a view and rows already selected are skipped, and a
        /// null list throws in the foreach.
        /// </summary>
        public bool MakeRowsSelected(List<DataRow> rows, bool remove_old_selections)
        {
            using (UnSafeEditableSelectedRows.PerformEdit())
            {
                if (remove_old_selections)
                    UnSafeEditableSelectedRows.Clear();

                foreach (DataRow row in rows)
                {
                    DataRowView row_view = ConvertRowToRowView(row);

                    if (row_view != null && FindItemInSelection(row) == null)
                        UnSafeEditableSelectedRows.Add(row_view);
                }
            }

            return true;
        }

        /// <summary>
        /// Created on first read, so it is never null; BeginEditForRow clears it and adds a single
        /// item to it.
        /// </summary>
        public ObservableCollection<TreeExpandItem> ExpandItems
        {
            get
            {
                if (m_expand_items == null)
                    m_expand_items = new ObservableCollection<TreeExpandItem>();

                return m_expand_items;
            }
        }

        /// <summary>
        /// Created on first read; the table handlers above raise their collapse and delete
        /// notifications on this one instance.
        /// </summary>
        public GridTreeControlAttachedProperty.GridTreeCollapseHelper CollapseHelper
        {
            get
            {
                if (m_tree_collapse_helper == null)
                    m_tree_collapse_helper = new GridTreeControlAttachedProperty.GridTreeCollapseHelper();

                return m_tree_collapse_helper;
            }
        }

        #endregion

        public bool IsEmptySelection
        {
            get { return SelectedRows.Count == 0; }
        }

        public bool IsSingleSelection
        {
            get
            {
                return SelectedRows.Count == 1;
            }
        }

        public bool IsMultiSelection
        {
            get
            {
                return SelectedRows.Count > 1;
            }
        }

        /// <summary>
        /// Reads the Type column of SelectedRow; with no selected row it returns the enum cast of
        /// -1.
        /// </summary>
        public Interop.LcTkTableEnum SelectionType
        {
            get
            {
                if (SelectedRow != null)
                    return (Interop.LcTkTableEnum)SelectedRow.Row[TreeTableEnum.Type.ToString()];
                else
                    return (Interop.LcTkTableEnum)(-1);
            }
        }

        // Data model related properties

        // Delegate that checks the status of a cell
        public CheckStatusDelegate CheckCellStatusProp {
            // Each read builds a new delegate bound to this instance's CheckStatusAtCurrentCell,
            // so overrides take effect.
            get {
                return new CheckStatusDelegate(this.CheckStatusAtCurrentCell);
            }
        }

        // Override it to provide customized cell data
        protected virtual CellData CheckStatusAtCurrentCell(DataRow row, string columnName) {
            // Default: every cell gets CellData(false); subclasses override to give per-cell
            // values.
            CellData data = new CellData(false);

            return data;
        }

        public DataView RootRowsView
        {
            get 
            { 
                return m_data_view; 
            }

            // The old view is disposed before it is replaced, and change notification fires only
            // when a different view is assigned.
            private set
            {
                if (m_data_view != value)
                {
                    if (m_data_view != null)
                        m_data_view.Dispose();

                    m_data_view = value;

                    OnPropertyChanged(PropertyUtils.GetName(() => RootRowsView));
                }
            }
        }

        /// <summary>
        /// Builds a new view on each call; the setter disposes the previous one.
        /// </summary>
        public void UpdateRootRowsView()
        {
            if (GridTable == null)
                return;

            DataView rootRowsView = new DataView(GridTable);
            // Keeps only rows whose LogicParent is null, that is the top level of the tree.
            rootRowsView.RowFilter = string.Format("[{0}] is null", TreeTableEnum.LogicParent.ToString());

            RootRowsView = rootRowsView;
        }

        /// <summary>
        /// Filled by OnTableRowAdded and never cleared here; the set keeps each row at most once.
        /// </summary>
        public ICollection<DataRow> AddedRows
        {
            get { return m_added_rows; }
        }

        /// <summary>
        /// Filled by OnTableRowDeleting and never cleared here; the Contains check keeps each row
        /// at most once.
        /// </summary>
        public List<DataRow> DeletedRows
        {
            get { return m_deleted_rows; }
        }
        
        /// <summary>
        /// Filled by OnTableColumnChanging when a row's LogicParent value changes; the Contains
        /// check keeps each row at most once.
        /// </summary>
        public List<DataRow> ParentChangedRows
        {
            get { return m_parent_changed_rows; }
        }

        /// <summary>
        /// Created on first read and kept for the life of this view model.
        /// </summary>
        public GridTreeControlAttachedProperty.GridTreeVMHelper GridTreeVMHelper
        {
            get
            {
                if (m_grid_tree_vm_helper == null)
                    m_grid_tree_vm_helper = new GridTreeControlAttachedProperty.GridTreeVMHelper();

                return m_grid_tree_vm_helper;
            }
        }

    }
}
