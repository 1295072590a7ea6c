using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public class CellInfo
    {
        public CellInfo(DataRow row, string column)
        {
            Row = row;
            Column = column;
        }

        public DataRow Row { get; private set; }

        public string Column { get; private set; }

        public int VisibleRowIndex { get; set; }

        public int VisibleColumnIndex { get; set; }

        /// <summary>
        /// Compares row, column and visible indexes of this cell info with those of the given object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var ci = obj as CellInfo;
            if (ci == null)
            {
                return false;
            }

            return (this.Row == ci.Row && this.Column == ci.Column && this.VisibleColumnIndex == ci.VisibleColumnIndex && this.VisibleRowIndex == ci.VisibleRowIndex);
        }/// <summary>
         /// Returns a hash code for this instance.
         /// </summary>
         /// <returns>
         /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
         /// </returns>
        public override int GetHashCode()
        {
            return this.Row.GetHashCode() ^ this.Column.GetHashCode();
        }
    }
    /// <summary>
    /// Selection keeps the raw editable list and a filtered read-only view; the view is rebuilt
    /// only when an edit scope is disposed.
    /// </summary>
    public class SelectedCellsInfo
    {
        private List<CellInfo> m_cells;

        private int m_min_row_index;
        private int m_max_row_index;
        private int m_min_column_index;
        private int m_max_column_index;

        /// <summary>
        /// Holds only cells whose rows are neither deleted nor detached; Cells exposes this list,
        /// not m_cells.
        /// </summary>
        private IList<CellInfo> m_safe_cells;

        private ReadOnlyCollection<CellInfo> m_readonly_collection;

        private List<int> m_hidden_column_indexes;

        public SelectedCellsInfo()
        {
            this.m_cells = new List<CellInfo>();
            this.m_hidden_column_indexes = new List<int>();
            this.m_safe_cells = new List<CellInfo>();
            this.m_readonly_collection = new ReadOnlyCollection<CellInfo>(this.m_safe_cells);
        }

        public ReadOnlyCollection<CellInfo> Cells
        {
            get
            {
                return this.m_readonly_collection;
            }
        }

        public List<int> HiddenColumnIndexes
        {
            get { return this.m_hidden_column_indexes; }
            set
            {
                if (!object.ReferenceEquals(this.m_hidden_column_indexes, value))
                {
                    this.m_hidden_column_indexes = value;
                }
            }
        }

        /// <summary>
        /// Whenever collection represented by the Cells property needs to be modified this method should be used
        /// to acquire direct access to this collection provided that the call does not create recursion
        /// (e.g. the editing calls cannot be nested).
        /// </summary>
        /// <param name="editingSelectedCells">Collection that is used to manipulate selected cells.</param>
        /// <returns>Object that if disposed will update readonly collection to reflect changes made from outside.</returns>
        public IDisposable PrepareEditSelectedCells(out List<CellInfo> editingSelectedCells)
        {
            editingSelectedCells = this.m_cells;
            return new PrepareEditingSelectedCells(this);
        }

        public void Clear()
        {
            List<CellInfo> cells;
            using (this.PrepareEditSelectedCells(out cells))
            {
                cells.Clear();
            }
        }

        public Boolean IsSingleCellSelected
        {
            get
            {
                return this.Cells.Count == 1;
            }
        }

        /// <summary>
        /// gets value indicating whether cell selection is  rectangular so that all cell selected have the same
        /// number of cells over respective range.
        /// </summary>
        public Boolean IsSelectionRectangular
        {
            get
            {
                if (IsSingleCellSelected)
                {
                    return true;
                }

                Int32 row_range, actual_count;
                for (int i = 0; i < this.Cells.Count; i++)
                {
                    if (i == 0)
                    {
                        m_min_row_index = this.Cells[0].VisibleRowIndex;
                        m_max_row_index = this.Cells[0].VisibleRowIndex;
                        m_max_column_index = this.Cells[0].VisibleColumnIndex;
                        m_min_column_index = this.Cells[0].VisibleColumnIndex;
                    }
                    else
                    {
                        if (Cells[i].VisibleRowIndex > m_max_row_index)
                        {
                            m_max_row_index = Cells[i].VisibleRowIndex;
                        }
                        else if (Cells[i].VisibleRowIndex < m_min_row_index)
                        {
                            m_min_row_index = Cells[i].VisibleRowIndex;
                        }

                        if (Cells[i].VisibleColumnIndex > m_max_column_index)
                        {
                            m_max_column_index = Cells[i].VisibleColumnIndex;
                        }
                        else if (Cells[i].VisibleColumnIndex < m_min_column_index)
                        {
                            m_min_column_index = Cells[i].VisibleColumnIndex;
                        }
                    }
                }
                // Bounding-box area, e.g. rows 2..4 and columns 1..3 give 3 * 3 = 9, compared with
                // the selected count.
                row_range = (m_max_row_index - m_min_row_index + 1) * (m_max_column_index - m_min_column_index + 1);
                if (row_range == Cells.Count)
                {
                    return true;
                }

                int n_hidden_cols = 0;
                foreach (int index in this.HiddenColumnIndexes)
                {
                    // Only hidden columns strictly between the outer selected columns reduce the
                    // width; the outer ones are selected, so cannot be hidden.
                    if ((m_min_column_index < index) && (index < m_max_column_index))
                    {
                        n_hidden_cols++;
                    }
                }
                if (n_hidden_cols > 0)
                {
                    // Example: rows 0..1, columns 1..4 with column 2 hidden gives 2 * (4 - 1 - 1 +
                    // 1) = 6 expected cells.
                    row_range = (m_max_row_index - m_min_row_index + 1) * (m_max_column_index - m_min_column_index - n_hidden_cols + 1);
                    return (row_range == Cells.Count);
                }

                return false;
            }
        }

        /// <summary>
        /// Call this method whenever validity of cells has changed or new cell list was set 
        /// for selection
        /// </summary>
        private void UpdateReadonlyCells()
        {
            this.m_safe_cells.Clear();

            foreach (var cell in m_cells)
            {
                // Reading fields of a deleted DataRow throws, so such rows are kept out of the
                // exposed collection.
                if (cell.Row.RowState != DataRowState.Deleted &&
                    cell.Row.RowState != DataRowState.Detached)
                {
                    this.m_safe_cells.Add(cell);
                }
            }
        }

        /// <summary>
        /// Returned by PrepareEditSelectedCells so a using block always refreshes the read-only
        /// view when editing ends.
        /// </summary>
        private class PrepareEditingSelectedCells : IDisposable
        {
            private SelectedCellsInfo m_info;

            public PrepareEditingSelectedCells(SelectedCellsInfo info)
            {
                this.m_info = info;
            }

            /// <summary>
            /// Call update safe cells to ensure readonly collection is propery updated
            /// </summary>
            public void Dispose()
            {
                this.m_info.UpdateReadonlyCells();
            }
        }
    }
}
