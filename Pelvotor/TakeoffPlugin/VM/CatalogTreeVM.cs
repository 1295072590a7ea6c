/*
 * Catalog tree view model that, after each database change, rebuilds the tree's selection from
 * rows the change added or reparented, and gives each cell its display and edit rules.
 * AfterDatabaseChange runs the base handling first, then AddChangedRowsToSelection reads the
 * AddedRows, DeletedRows and ParentChangedRows collections and empties them. Cells are greyed when
 * Marked is 2 and locked in the breakdown column and in the name column of value rows.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Media;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.TakeoffPlugin.View;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// This class builds the TreeView for Catalog sheet 
    /// </summary>
    public class CatalogTreeVM : TreeViewBaseVM
    {
        public CatalogTreeVM(TreeTableBuilder builder)
            : base(builder)
        {
        }

        public override void AfterDatabaseChange(DatabaseChangedEventList args)
        {
            // Base handling runs before the selection is rebuilt from the change collections.
            base.AfterDatabaseChange(args);
            AddChangedRowsToSelection();
        }

        private void AddChangedRowsToSelection()
        {

            // While the resource list dialog is showing, the selection is left alone, but the
            // change collections are still emptied below so they don't carry into the next change.
            if (ResourceListVM.IsDialogShowing == false)
            {
                var builder = m_table_builder as TreeTableBuilder;
                List<DataRow> addedMutableCheckRows = new List<DataRow>();

                foreach (var row in AddedRows)
                {
                    // Rows whose Visible value is "0" are skipped, and a visible row also needs a
                    // UIParent value to be considered.
                    if (string.Equals(row[TreeTableEnum.Visible.ToString()].ToString(), "0") == false)
                    {
                        if (row[TreeTableEnum.UIParent.ToString()] != System.DBNull.Value)
                        {
                            DataRow parent = builder.GetRowFromTable(row.Table, (long)row[TreeTableEnum.UIParent.ToString()], builder.TryGetTableDescription((LcTkTableEnum)row[TreeTableEnum.Type.ToString()]).UIParentTableName);
                            // A row is picked only when its parent isn't found or wasn't added in
                            // the same change, so for a newly added subtree only its top row is
                            // selected.
                            if (parent == null || AddedRows.Contains(parent) == false)
                            {
                                addedMutableCheckRows.Add(row);
                            }
                        }
                    }
                }

                #region ParentChange
                // Reparented rows are added too, without duplicating rows already picked.
                foreach (var row in ParentChangedRows)
                {
                    if (addedMutableCheckRows.Contains(row) == false)
                    {
                        addedMutableCheckRows.Add(row);
                    }
                }
                #endregion

                using (UnSafeEditableSelectedRows.PerformEdit())
                {
                    if (addedMutableCheckRows.Count > 0)
                    {
                        // Any picked row replaces the old selection; rows that have no row view
                        // are dropped.
                        UnSafeEditableSelectedRows.Clear();
                        foreach (var addRow in addedMutableCheckRows)
                        {
                            DataRowView viewRow = ConvertRowToRowView(addRow);
                            if (null != viewRow)
                            {
                                UnSafeEditableSelectedRows.Add(viewRow);
                            }
                        }
                    }

                    // A deletion clears the selection, even one just built from added rows.
                    if (0 < DeletedRows.Count)
                    {
                        UnSafeEditableSelectedRows.Clear();
                    }
                }
            }
            AddedRows.Clear();
            DeletedRows.Clear();
            ParentChangedRows.Clear();
        }

        protected override CellData CheckStatusAtCurrentCell(DataRow row, string columnName)
        {
            // Cells start editable, and the checks below only narrow that.
            CellData celData = new CellData(true);
            if (string.Compare(row[TreeTableEnum.Marked.ToString()].ToString(), 2.ToString()) == 0)
            {
                celData.Background = new SolidColorBrush(Colors.LightGray);
            }

            if (string.Compare(columnName, TreeTableEnum.FullBreakdownString.ToString()) == 0)
            {
                celData.IsEditable = false;
            }

            // In value rows the Name column can't be edited.
            if ((LcTkTableEnum)row[TreeTableEnum.Type.ToString()] == LcTkTableEnum.lcTkTableValue)
            {
                if (string.Compare(columnName, TreeTableEnum.Name.ToString()) == 0)
                {
                    celData.IsEditable = false;
                }
            }

            return celData;
        }
    }
}
