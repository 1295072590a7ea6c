// ILOG Gantt stand-in (ILOG.Views.Windows.Forms): the tree table control (a header row and one row per
// item, each cell drawn by its column), its columns and cell editors. The rows' values come from the
// derived table (GetValueAt / SetValueAt); a cell is edited with its column's editor on a double click.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ILOG.Views.Windows.Forms
{
    /// <summary>Edits one cell: gives the control put over the cell and, when editing stops, the value.</summary>
    public interface ICellEditor
    {
        Control GetEditorControl(TreeTable table, object value, bool isSelected, int row, int column);
        object GetCellEditorValue();
        event EventHandler EditingStopped;
        event EventHandler EditingCanceled;
    }

    public class TableColumnCollection : Collection<TableColumn>
    {
        private readonly TreeTable m_table;

        internal TableColumnCollection(TreeTable table)
        {
            m_table = table;
        }

        protected override void InsertItem(int index, TableColumn item)
        {
            item.Table = m_table;
            base.InsertItem(index, item);
            m_table.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Table = null;
            base.RemoveItem(index);
            m_table.Invalidate();
        }

        protected override void ClearItems()
        {
            foreach (var column in this)
                column.Table = null;
            base.ClearItems();
            m_table.Invalidate();
        }
    }

    public class TreeTable : Control
    {
        public enum HitTestType
        {
            None,
            ColumnHeader,
            Cell,
        }

        public class HitTestInfo
        {
            internal HitTestInfo(HitTestType type, int row, int column)
            {
                Type = type;
                Row = row;
                Column = column;
            }

            public HitTestType Type { get; private set; }
            public int Row { get; private set; }
            public int Column { get; private set; }
        }

        private readonly List<int> m_selection = new List<int>();
        private Control m_editor_control;
        private ICellEditor m_editor;
        private int m_edit_row = -1, m_edit_column = -1;

        public TreeTable()
        {
            Columns = new TableColumnCollection(this);
            RowHeight = 20;
            HeaderHeight = 22;
            CurrentRow = -1;
            VerticalTextAlignment = StringAlignment.Center;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
        }

        public TableColumnCollection Columns { get; private set; }

        public int RowHeight { get; set; }

        public int HeaderHeight { get; set; }

        public bool ReadOnly { get; set; }

        public StringAlignment VerticalTextAlignment { get; set; }

        /// <summary>The row with the focus; -1 for none.</summary>
        public int CurrentRow { get; set; }

        /// <summary>Raised when the selected rows change.</summary>
        public event EventHandler SelectionChanged;

        public virtual int RowCount
        {
            get { return 0; }
        }

        /// <summary>The value a column shows in a row.</summary>
        public virtual object GetValueAt(int row, TableColumn column)
        {
            return null;
        }

        /// <summary>Stores the value an editor gave for a cell.</summary>
        public virtual void SetValueAt(int row, TableColumn column, object value)
        {
        }

        /// <summary>How deep in the tree a row's item is (0 for a root item).</summary>
        public virtual int GetRowLevel(int row)
        {
            return 0;
        }

        public virtual bool IsCellEditable(int row, int column)
        {
            return !ReadOnly && Columns[column].CellEditor != null;
        }

        public int[] GetSelection()
        {
            return m_selection.ToArray();
        }

        public void SetSelection(params int[] rows)
        {
            m_selection.Clear();
            m_selection.AddRange(rows.Where(r => r >= 0 && r < RowCount));
            CurrentRow = m_selection.Count > 0 ? m_selection[0] : -1;
            Invalidate();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public int GetRowHeight(int row)
        {
            return RowHeight;
        }

        private int ColumnLeft(int column)
        {
            int x = 0;
            for (int i = 0; i < column; i++)
                x += Columns[i].Width;
            return x;
        }

        public Rectangle GetCellBounds(int row, int column)
        {
            return new Rectangle(ColumnLeft(column), HeaderHeight + row * RowHeight, Columns[column].Width, RowHeight);
        }

        public Rectangle GetHeaderBounds(int column)
        {
            return new Rectangle(ColumnLeft(column), 0, Columns[column].Width, HeaderHeight);
        }

        public void InvalidateCell(int row, int column)
        {
            Invalidate(GetCellBounds(row, column));
        }

        public HitTestInfo HitTest(Point p)
        {
            int column = -1;
            for (int i = 0, x = 0; i < Columns.Count; x += Columns[i].Width, i++)
            {
                if (p.X >= x && p.X < x + Columns[i].Width)
                    column = i;
            }
            if (column < 0)
                return new HitTestInfo(HitTestType.None, -1, -1);
            if (p.Y < HeaderHeight)
                return new HitTestInfo(HitTestType.ColumnHeader, -1, column);
            int row = (p.Y - HeaderHeight) / RowHeight;
            if (row >= RowCount)
                return new HitTestInfo(HitTestType.None, -1, column);
            return new HitTestInfo(HitTestType.Cell, row, column);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            using (var header_back = new SolidBrush(SystemColors.Control))
            using (var fore = new SolidBrush(ForeColor))
            using (var back = new SolidBrush(BackColor))
            using (var selected_back = new SolidBrush(SystemColors.Highlight))
            using (var selected_fore = new SolidBrush(SystemColors.HighlightText))
            {
                for (int c = 0; c < Columns.Count; c++)
                {
                    var bounds = GetHeaderBounds(c);
                    g.FillRectangle(header_back, bounds);
                    Columns[c].PaintHeaderCore(g, bounds, fore, header_back, RightToLeft == RightToLeft.Yes);
                    g.DrawRectangle(SystemPens.ControlDark, bounds);
                }
                for (int r = 0; r < RowCount; r++)
                {
                    bool selected = m_selection.Contains(r);
                    for (int c = 0; c < Columns.Count; c++)
                    {
                        var bounds = GetCellBounds(r, c);
                        if (!e.ClipRectangle.IntersectsWith(bounds))
                            continue;
                        g.FillRectangle(selected ? selected_back : back, bounds);
                        Columns[c].PaintCore(g, bounds, r, selected ? selected_back : back, selected ? selected_fore : fore, Font, RightToLeft == RightToLeft.Yes);
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            var hit = HitTest(e.Location);
            if (hit.Type == HitTestType.Cell)
                SetSelection(hit.Row);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var hit = HitTest(e.Location);
            if (hit.Type == HitTestType.Cell)
                BeginEdit(hit.Row, hit.Column);
        }

        /// <summary>Puts the column's editor over the cell, when the cell can be edited; false when it cannot.</summary>
        public bool BeginEdit(int row, int column)
        {
            EndEdit(false);
            var editor = Columns[column].CellEditor;
            if (editor == null || !IsCellEditable(row, column))
                return false;
            var control = editor.GetEditorControl(this, GetValueAt(row, Columns[column]), true, row, column);
            if (control == null)
                return false;
            m_editor = editor;
            m_editor_control = control;
            m_edit_row = row;
            m_edit_column = column;
            editor.EditingStopped += Editor_EditingStopped;
            editor.EditingCanceled += Editor_EditingCanceled;
            control.Bounds = GetCellBounds(row, column);
            Controls.Add(control);
            control.Focus();
            return true;
        }

        private void Editor_EditingStopped(object sender, EventArgs e)
        {
            EndEdit(true);
        }

        private void Editor_EditingCanceled(object sender, EventArgs e)
        {
            EndEdit(false);
        }

        /// <summary>Ends the cell edit in progress; commit stores the editor's value.</summary>
        public void EndEdit(bool commit)
        {
            if (m_editor == null)
                return;
            var editor = m_editor;
            var control = m_editor_control;
            int row = m_edit_row, column = m_edit_column;
            m_editor = null;
            m_editor_control = null;
            editor.EditingStopped -= Editor_EditingStopped;
            editor.EditingCanceled -= Editor_EditingCanceled;
            Controls.Remove(control);
            if (commit && row < RowCount && column < Columns.Count)
                SetValueAt(row, Columns[column], editor.GetCellEditorValue());
            Invalidate();
        }

        public bool IsEditing
        {
            get { return m_editor != null; }
        }
    }

    public class TableColumn
    {
        public TableColumn()
        {
            Width = 100;
            Format = "";
            StringFormat = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap };
        }

        public TreeTable Table { get; internal set; }

        /// <summary>The name of the row item's property the column shows.</summary>
        public string MappingName { get; set; }

        public string HeaderText { get; set; }

        public int Width { get; set; }

        /// <summary>The format string values are shown with.</summary>
        public string Format { get; set; }

        public IFormatProvider FormatInfo { get; set; }

        public StringFormat StringFormat { get; set; }

        public ICellEditor CellEditor { get; set; }

        public object GetColumnValueAtRow(int row)
        {
            return Table == null ? null : Table.GetValueAt(row, this);
        }

        internal void PaintCore(Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            Paint(g, bounds, rowIndex, background, foreground, font, isRightToLeft);
        }

        internal void PaintHeaderCore(Graphics g, Rectangle bounds, Brush foreground, Brush background, bool rightToLeft)
        {
            PaintHeader(g, bounds, foreground, background, rightToLeft);
        }

        protected string FormatValue(object value)
        {
            if (value == null)
                return string.Empty;
            var formattable = value as IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(Format))
                return formattable.ToString(Format, FormatInfo);
            return Convert.ToString(value, FormatInfo);
        }

        /// <summary>Draws the row's value as text.</summary>
        protected virtual void Paint(Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            g.DrawString(FormatValue(GetColumnValueAtRow(rowIndex)), font, foreground, bounds, StringFormat);
        }

        protected virtual void PaintHeader(Graphics g, Rectangle bounds, Brush foreground, Brush background, bool rightToLeft)
        {
            g.DrawString(HeaderText ?? string.Empty, Table.Font, foreground, bounds, StringFormat);
        }

        protected virtual int GetPreferredHeaderWidth(Graphics g)
        {
            return (int)g.MeasureString(HeaderText ?? string.Empty, Table.Font).Width + 6;
        }

        protected virtual int GetPreferredWidth(Graphics g, int row)
        {
            return (int)g.MeasureString(FormatValue(GetColumnValueAtRow(row)), Table.Font).Width + 6;
        }

        /// <summary>Sizes the column to its header and rows.</summary>
        public void AutoSize(Graphics g)
        {
            int width = GetPreferredHeaderWidth(g);
            for (int row = 0; Table != null && row < Table.RowCount; row++)
                width = Math.Max(width, GetPreferredWidth(g, row));
            Width = width;
        }

        public virtual string GetToolTipValue(int rowIndex, Point p)
        {
            return FormatValue(GetColumnValueAtRow(rowIndex));
        }

        public virtual bool ShouldShowToolTip(int rowIndex, Point p)
        {
            return false;
        }
    }

    /// <summary>The column that shows the tree: its text is indented by the row's level.</summary>
    public class TreeColumn : TableColumn
    {
        public int Indent { get; set; } = 16;

        protected override void Paint(Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            int indent = Indent * Table.GetRowLevel(rowIndex);
            var text_bounds = new Rectangle(bounds.X + indent, bounds.Y, Math.Max(0, bounds.Width - indent), bounds.Height);
            base.Paint(g, text_bounds, rowIndex, background, foreground, font, isRightToLeft);
        }

        protected override int GetPreferredWidth(Graphics g, int row)
        {
            return base.GetPreferredWidth(g, row) + Indent * Table.GetRowLevel(row);
        }
    }
}
