/*
 * Tree view model for workbook rows. It sends the selected row's type and ID to the comment
 * utility, or clears that utility when no row is selected. It tints a cell orange when its row's
 * MarkupVisibilityLocked column is non-empty. It also reduces a multi-row selection to the rows
 * that have no selected ancestor, by walking UIParent links through the builder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.TakeoffPlugin.Rules;
using Autodesk.Pelvotor.TakeoffPlugin.View;
using Microsoft.Win32;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System.Windows.Media;
using System.Drawing;
using Rectangle = System.Windows.Shapes.Rectangle;
using Color = System.Windows.Media.Color;
using DataRow = System.Data.DataRow;
using System.Windows.Controls;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class WorkbookItemTreeVM : TreeViewBaseVM
    {
        public WorkbookItemTreeVM(TreeTableBuilder builder) : base(builder) { }

        protected override void UpdateCommentToSelectedRow()
        {
            if (this.SelectedRow != null)
            {
                DataRow entityRow = this.SelectedRow.Row;

                TreeTableBuilder builder = this.DataBuilder as TreeTableBuilder;
                if (builder != null)
                {
                    // The ID is read from the column named by the Objects table's RowId and parsed
                    // from its string form, so a non-numeric value makes long.Parse throw.
                    long objectID = long.Parse(entityRow[((TakeoffTable)this.DocTakeoff.Objects).RowId.Name].ToString());
                    LcTkTableEnum type = (LcTkTableEnum)(entityRow[TreeTableEnum.Type.ToString()]);
                    TakeoffCommentUtility.ChangeCommentEntity(type, objectID);
                }
            }
            else
            {
                TakeoffCommentUtility.ClearCommentEntity();
            }
        }

        protected override CellData CheckStatusAtCurrentCell(DataRow row, string columnName)
        {
            var status = new CellData(false);

            // Any non-empty value triggers the orange background; otherwise the status keeps the
            // state it was constructed with (false).
            if (!String.IsNullOrEmpty(row[TreeTableEnum.MarkupVisibilityLocked.ToString()].ToString()))
            {
                status.Background = new SolidColorBrush(Colors.Orange);
            }
            return status;
        }

        /// <summary>
        /// Climbs UIParent links from the row, finding each parent in the table named by the child
        /// type's UIParentTableName. It returns true as soon as a parent's row index is in the
        /// selection. pIndexes records visited indexes, and a repeated index stops the walk with
        /// false.
        /// </summary>
        private bool HasAncestorSelected(DataRow row, IList pIndexes, IList selection)
        {
            while (row[TreeTableEnum.UIParent.ToString()] != System.DBNull.Value)
            {
                LcTkTableEnum type = (LcTkTableEnum)row[TreeTableEnum.Type.ToString()];
                row = base.DataBuilder.GetRowFromTable(row.Table, (long)row[TreeTableEnum.UIParent.ToString()], (base.DataBuilder as TreeTableBuilder).TryGetTableDescription(type).UIParentTableName);

                int index = row.Table.Rows.IndexOf(row);
                if (selection.Contains(index))
                {
                    return true;
                }
                if (pIndexes.Contains(index))
                {
                    break;
                }
                pIndexes.Add(index);
            }
            return false;
        }

        public List<DataRow> FindNonRepeatSelection()
        {
            List<int> selectedIndexes = new List<int>();
            List<DataRow> newSelection;

            foreach (DataRowView rowView in this.SelectedRows)
            {
                // Indexes are positions within each row's own table, which is how
                // HasAncestorSelected compares parents against them.
                selectedIndexes.Add(rowView.Row.Table.Rows.IndexOf(rowView.Row));
            }
            newSelection = new List<DataRow>();
            // For example, if a parent and its child are both selected, only the parent is kept,
            // because the child's walk finds the parent's index.
            foreach (DataRowView rowView in this.SelectedRows)
            {

                // Each walk gets its own visited list.
                List<int> pindexes = new List<int>();
                if (!HasAncestorSelected(rowView.Row, pindexes, selectedIndexes))
                {
                    newSelection.Add(rowView.Row);
                }
            }
            return newSelection;
        }
    }
}
