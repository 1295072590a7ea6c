/*
 * Lets test code read a GridTreeControl by visible column position: column and row counts, header
 * and cell text, cell rectangles, row selection and whether a cell is being edited. Visible column
 * indices are mapped to indices in Columns, then shifted by one for the grid's own column
 * numbering. Lookups catch exceptions and return null, false or an empty Rect instead.
 */
namespace Autodesk.Pelvotor.Clash
{
    using System;
    using System.Windows;
    using Syncfusion.Windows.Controls.Cells;
    using Syncfusion.Windows.Controls.Grid;
    using Syncfusion.Windows.ComponentModel;
    using Syncfusion.Windows.Controls.Scroll;

    public class TestingInterface
    {
        private GridTreeControl m_control;

        /// <summary>
        /// True from the start of a cell edit until that edit completes.
        /// </summary>
        private bool m_is_editing;

        public TestingInterface(GridTreeControl ctrl)
        {
            m_control = ctrl;
            // Editing events are hooked once the internal grid exists, either now or at
            // ModelLoaded; the handler unsubscribes itself so it runs once.
            if (m_control.InternalGrid == null)
            {
                m_control.ModelLoaded += m_control_ModelLoaded;
            }
            else
            {
                m_control_ModelLoaded(null, null);
            }
        }

        private void m_control_ModelLoaded(object sender, EventArgs e)
        {
            m_control.InternalGrid.CurrentCellStartEditing += InternalGrid_CurrentCellStartEditing;
            m_control.InternalGrid.CurrentCellEditingComplete += InternalGrid_CurrentCellEditingComplete;
            m_control.ModelLoaded -= m_control_ModelLoaded;
        }

        private void InternalGrid_CurrentCellEditingComplete(
            object sender,
            SyncfusionRoutedEventArgs args)
        {
            m_is_editing = false;
        }

        private void InternalGrid_CurrentCellStartEditing(
            object sender,
            SyncfusionCancelRoutedEventArgs args)
        {
            m_is_editing = true;
        }

        private int CountVisibleColumns()
        {
            var counter = 0;
            for (int i = 0; i < m_control.Columns.Count; i++)
            {
                // Counts by the grid width, so columns hidden through ResultColumn, whose base
                // width is then zero, are excluded.
                if (m_control.Columns[i].Width > 0)
                {
                    counter++;
                }
            }
            return counter;
        }

        public int NumColumns => CountVisibleColumns();

        public int NumRows => m_control.InternalGrid.Nodes.Count;

        public string HeaderString(int column)
        {
            var fixed_column = FixupColumnIndex(column);
            try
            {
                return m_control.Columns[fixed_column].HeaderText;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private bool ColumnVisible(int column)
        {
            try
            {
                // A column that is not a ResultColumn, or an index out of range, throws here and
                // is treated as hidden.
                return (m_control.Columns[column] as ResultColumn).Visible;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns the Columns index of the n-th visible column, or -1 if there are fewer: with
        /// visibility [true, false, true], column 1 maps to index 2.
        /// </summary>
        private int FixupColumnIndex(int column)
        {
            var visible = -1;
            for (int i = 0; i < m_control.Columns.Count; i++)
            {
                if (ColumnVisible(i))
                {
                    visible++;
                }
                if (visible == column)
                {
                    return i;
                }
            }
            return -1;
        }

        public Rect CellRect(int column, int row)
        {
            var fixed_column = FixupColumnIndex(column);
            if (fixed_column < 0)
            {
                return new Rect();
            }
            try
            {
                // Grid column numbers run one ahead of Columns indices, hence the +1 on both ends
                // of the span.
                return m_control.InternalGrid.CellSpanToRect(
                    ScrollAxisRegion.Body,
                    ScrollAxisRegion.Body,
                    new CellSpanInfo(row, fixed_column + 1, row, fixed_column + 1));
            }
            catch (Exception)
            {
                return new Rect();
            }
        }

        public string CellString(int column, int row)
        {
            if (FixupColumnIndex(column) < 0)
            {
                return null;
            }
            var fixed_column = FixupColumnIndex(column);
            try
            {
                // A null cell value throws on ToString and, like a bad row, returns null.
                return m_control.InternalGrid.Model[row, fixed_column + 1].CellValue.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool IsRowHighlighted(int row)
        {
            try
            {
                // A row with no node throws and reads as not highlighted.
                return m_control.InternalGrid.GetNodeAtRowIndex(row).IsSelected;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsEditing => m_is_editing;
    }
}
