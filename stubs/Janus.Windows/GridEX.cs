// Stand-in for Janus.Windows.GridEX (the GridEX grid): a working WinForms replacement over a
// DataGridView, holding only the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    public enum EditType { NoEdit, TextBox, CheckBox }

    public enum ColumnType { Text, CheckBox }

    public enum ColumnBoundMode { Bound, UnBound }

    public enum ConditionOperator { Equal, NotEqual }

    public class GridEXFormatStyle
    {
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
    }

    public class ColumnActionEventArgs : EventArgs
    {
        public ColumnActionEventArgs(GridEXColumn column) { Column = column; }
        public GridEXColumn Column { get; private set; }
    }

    public delegate void ColumnActionEventHandler(object sender, ColumnActionEventArgs e);

    public class EditingCellEventArgs : System.ComponentModel.CancelEventArgs
    {
        public EditingCellEventArgs(GridEXColumn column) { Column = column; }
        public GridEXColumn Column { get; private set; }
    }

    public delegate void EditingCellEventHandler(object sender, EditingCellEventArgs e);

    public class GridEXColumn
    {
        private int m_width = 100;
        private bool m_visible = true;

        public GridEXColumn() { }

        public GridEXColumn(string key) { Key = key; Caption = key; }

        public string Key { get; set; }
        public string Caption { get; set; }
        public EditType EditType { get; set; }
        public ColumnType ColumnType { get; set; }
        public bool CheckBoxTriState { get; set; }
        public object CheckBoxTrueValue { get; set; }
        public object CheckBoxFalseValue { get; set; }
        public object CheckBoxNullValue { get; set; }
        public object DefaultValue { get; set; }
        public ColumnBoundMode BoundMode { get; set; }
        internal GridEXTable Table { get; set; }
        internal DataGridViewColumn ViewColumn { get; set; }

        public int Index
        {
            get { return Table == null ? -1 : Table.Columns.IndexOf(this); }
        }

        public int Width
        {
            get { return ViewColumn != null ? ViewColumn.Width : m_width; }
            set { m_width = value; if (ViewColumn != null) ViewColumn.Width = value; }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; if (ViewColumn != null) ViewColumn.Visible = value; }
        }
    }

    public class GridEXColumnCollection : Collection<GridEXColumn>
    {
        private readonly GridEXTable m_table;

        internal GridEXColumnCollection(GridEXTable table) { m_table = table; }

        public GridEXColumn this[string key]
        {
            get { return this.FirstOrDefault(c => c.Key == key); }
        }

        protected override void InsertItem(int index, GridEXColumn item)
        {
            base.InsertItem(index, item);
            item.Table = m_table;
            m_table.OnColumnAdded(item);
        }
    }

    public class GridEXFormatCondition
    {
        public GridEXFormatCondition(GridEXColumn column, ConditionOperator conditionOperator, object value)
        {
            Column = column;
            Operator = conditionOperator;
            Value1 = value;
            FormatStyle = new GridEXFormatStyle();
        }

        public GridEXColumn Column { get; private set; }
        public ConditionOperator Operator { get; private set; }
        public object Value1 { get; private set; }
        public GridEXFormatStyle FormatStyle { get; private set; }

        internal bool Matches(object value)
        {
            bool equal = Equals(value, Value1);
            return Operator == ConditionOperator.Equal ? equal : !equal;
        }
    }

    public class GridEXTable
    {
        public GridEXTable()
        {
            Columns = new GridEXColumnCollection(this);
            FormatConditions = new List<GridEXFormatCondition>();
        }

        public string Key { get; set; }
        public GridEXColumnCollection Columns { get; private set; }
        public List<GridEXFormatCondition> FormatConditions { get; private set; }
        internal GridEX Grid { get; set; }

        internal void OnColumnAdded(GridEXColumn column)
        {
            if (Grid != null)
                Grid.AddViewColumn(column);
        }
    }

    public class GridEXCell
    {
        private readonly GridEXRow m_row;
        private readonly GridEXColumn m_column;

        internal GridEXCell(GridEXRow row, GridEXColumn column)
        {
            m_row = row;
            m_column = column;
        }

        public object Value
        {
            get { return m_row.ViewRow.Cells[m_column.ViewColumn.Index].Value; }
            set { m_row.ViewRow.Cells[m_column.ViewColumn.Index].Value = value; }
        }
    }

    public class GridEXCellCollection
    {
        private readonly GridEXRow m_row;

        internal GridEXCellCollection(GridEXRow row) { m_row = row; }

        public GridEXCell this[GridEXColumn column]
        {
            get { return new GridEXCell(m_row, column); }
        }

        public GridEXCell this[string key]
        {
            get { return new GridEXCell(m_row, m_row.Grid.RootTable.Columns[key]); }
        }
    }

    public class GridEXRow
    {
        internal GridEXRow(GridEX grid, DataGridViewRow row)
        {
            Grid = grid;
            ViewRow = row;
            Cells = new GridEXCellCollection(this);
        }

        internal GridEX Grid { get; private set; }
        internal DataGridViewRow ViewRow { get; private set; }
        public GridEXCellCollection Cells { get; private set; }

        public int Position
        {
            get { return ViewRow.Index; }
        }

        /// <summary>
        /// BeginEdit and EndEdit do nothing in this stub, so values set through Cells reach the
        /// DataGridView cell at once, whereas GridEX holds row changes from BeginEdit until EndEdit
        /// commits them.
        /// </summary>
        public void BeginEdit()
        {
        }

        public void EndEdit()
        {
        }

        /// <summary>Applies the table's format conditions to this row.</summary>
        public void Format()
        {
            Grid.FormatRow(this);
        }
    }

    public class GridEXSelectedItem
    {
        private readonly GridEX m_grid;
        private readonly int m_position;

        internal GridEXSelectedItem(GridEX grid, int position)
        {
            m_grid = grid;
            m_position = position;
        }

        public int Position { get { return m_position; } }

        public GridEXRow GetRow()
        {
            return m_grid.GetRow(m_position);
        }
    }

    public class GridEXSelectedItemCollection : IEnumerable<GridEXSelectedItem>
    {
        private readonly GridEX m_grid;

        internal GridEXSelectedItemCollection(GridEX grid) { m_grid = grid; }

        public int Count { get { return m_grid.View.SelectedRows.Count; } }

        /// <summary>Adds the row at a position to the selection.</summary>
        public void Add(int position)
        {
            if (position >= 0 && position < m_grid.View.Rows.Count)
                m_grid.View.Rows[position].Selected = true;
        }

        public void Clear()
        {
            m_grid.View.ClearSelection();
        }

        public IEnumerator<GridEXSelectedItem> GetEnumerator()
        {
            return m_grid.View.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index)
                .Select(r => new GridEXSelectedItem(m_grid, r.Index)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A grid of rows under the columns of its root table.</summary>
    public class GridEX : UserControl
    {
        private GridEXTable m_root;
        private readonly List<GridEXTable> m_tables = new List<GridEXTable>();

        public GridEX()
        {
            View = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RowHeadersVisible = false
            };
            Controls.Add(View);
            SelectedItems = new GridEXSelectedItemCollection(this);
            SelectedFormatStyle = new GridEXFormatStyle { ForeColor = SystemColors.HighlightText, BackColor = SystemColors.Highlight };
            View.SelectionChanged += (s, e) => { if (SelectionChanged != null) SelectionChanged(this, e); };
            View.CellBeginEdit += (s, e) =>
            {
                EditingCellEventArgs args = new EditingCellEventArgs(ColumnAt(e.ColumnIndex));
                if (EditingCell != null)
                    EditingCell(this, args);
                e.Cancel = args.Cancel;
            };
            View.CellValueChanged += (s, e) =>
            {
                if (CellValueChanged != null && e.RowIndex >= 0)
                    CellValueChanged(this, new ColumnActionEventArgs(ColumnAt(e.ColumnIndex)));
            };
            View.CellEndEdit += (s, e) =>
            {
                if (CellEditCanceled != null && View.IsCurrentCellDirty)
                    CellEditCanceled(this, new ColumnActionEventArgs(ColumnAt(e.ColumnIndex)));
            };
            View.MouseUp += (s, e) => OnMouseUp(e);
        }

        internal DataGridView View { get; private set; }

        public event EditingCellEventHandler EditingCell;
        public event ColumnActionEventHandler CellValueChanged;
        public event ColumnActionEventHandler CellEditCanceled;
        public event EventHandler SelectionChanged;

        public GridEXSelectedItemCollection SelectedItems { get; private set; }
        public GridEXFormatStyle SelectedFormatStyle { get; private set; }

        public ReadOnlyCollection<GridEXTable> Tables
        {
            get { return m_tables.AsReadOnly(); }
        }

        public GridEXTable RootTable
        {
            get { return m_root; }
            set
            {
                m_root = value;
                m_tables.Clear();
                View.Columns.Clear();
                if (value != null)
                {
                    value.Grid = this;
                    m_tables.Add(value);
                    foreach (GridEXColumn column in value.Columns)
                        AddViewColumn(column);
                }
            }
        }

        /// <summary>The current row position.</summary>
        public int Row
        {
            get { return View.CurrentRow == null ? -1 : View.CurrentRow.Index; }
            set
            {
                if (value >= 0 && value < View.Rows.Count && View.Columns.Count > 0)
                {
                    int column = View.CurrentCell != null ? View.CurrentCell.ColumnIndex : FirstVisibleColumn();
                    if (column >= 0)
                        View.CurrentCell = View.Rows[value].Cells[column];
                }
            }
        }

        public GridEXColumn CurrentColumn
        {
            get { return View.CurrentCell == null ? null : ColumnAt(View.CurrentCell.ColumnIndex); }
        }

        public int RowCount
        {
            get { return View.Rows.Count; }
        }

        /// <summary>Adds a row with the given values, in column order.</summary>
        public GridEXRow AddRow(params object[] values)
        {
            int index = View.Rows.Add();
            DataGridViewRow row = View.Rows[index];
            for (int i = 0; m_root != null && i < m_root.Columns.Count; i++)
            {
                GridEXColumn column = m_root.Columns[i];
                row.Cells[column.ViewColumn.Index].Value = i < values.Length ? values[i] : column.DefaultValue;
            }
            return new GridEXRow(this, row);
        }

        /// <summary>The current row, or null.</summary>
        public GridEXRow GetRow()
        {
            return View.CurrentRow == null ? null : new GridEXRow(this, View.CurrentRow);
        }

        public GridEXRow GetRow(int position)
        {
            return position >= 0 && position < View.Rows.Count ? new GridEXRow(this, View.Rows[position]) : null;
        }

        public GridEXRow[] GetRows()
        {
            return View.Rows.Cast<DataGridViewRow>().Select(r => new GridEXRow(this, r)).ToArray();
        }

        /// <summary>Commits the cell being edited.</summary>
        public void UpdateData()
        {
            View.EndEdit();
        }

        internal void AddViewColumn(GridEXColumn column)
        {
            DataGridViewColumn viewColumn = column.ColumnType == ColumnType.CheckBox
                ? (DataGridViewColumn)new DataGridViewCheckBoxColumn { ThreeState = column.CheckBoxTriState }
                : new DataGridViewTextBoxColumn();
            viewColumn.Name = column.Key;
            viewColumn.HeaderText = column.Caption;
            viewColumn.Width = column.Width;
            viewColumn.Visible = column.Visible;
            // A text column stays editable here even when its EditType is NoEdit, whereas in
            // GridEX NoEdit keeps the user from editing the column.
            viewColumn.ReadOnly = column.EditType == EditType.NoEdit && column.ColumnType != ColumnType.Text;
            column.ViewColumn = viewColumn;
            View.Columns.Add(viewColumn);
        }

        internal void FormatRow(GridEXRow row)
        {
            if (m_root == null)
                return;
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            foreach (GridEXFormatCondition condition in m_root.FormatConditions)
            {
                if (condition.Column != null && condition.Column.ViewColumn != null &&
                    condition.Matches(row.Cells[condition.Column].Value))
                {
                    style.ForeColor = condition.FormatStyle.ForeColor;
                    style.BackColor = condition.FormatStyle.BackColor;
                }
            }
            row.ViewRow.DefaultCellStyle = style;
        }

        private GridEXColumn ColumnAt(int viewIndex)
        {
            if (m_root == null)
                return null;
            return m_root.Columns.FirstOrDefault(c => c.ViewColumn != null && c.ViewColumn.Index == viewIndex);
        }

        private int FirstVisibleColumn()
        {
            foreach (DataGridViewColumn c in View.Columns)
            {
                if (c.Visible)
                    return c.Index;
            }
            return -1;
        }
    }
}
