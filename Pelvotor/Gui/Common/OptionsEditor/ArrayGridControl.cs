/*
 * Shows an array-valued option as an editable WinForms DataGridView, with one row per array
 * element and one column per field of an element, or a single column when elements are plain
 * values. The constructor builds the columns from element 0 and adds empty rows. Refresh then
 * matches the row count to the current element count and fills each cell through SetRow, which
 * stores the cell's option handle in its Tag. Edits return through that tag: grid_CellValidating
 * converts the text by data type and submits it to the change manager, and IdleUpdate pushes
 * checkbox and combo changes while the cell is still being edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    /// <summary>
    /// Implements IArrayPanel so the owning array control can read and set the selected element
    /// index; Panel returns this control itself.
    /// </summary>
    internal class ArrayGridControl : SetControlHandle<LogContainer>, ArrayControl.IArrayPanel
    {
        ArrayGridView           m_grid_view;

        /// <summary>
        /// Returns null when the option set has no options, so an empty array gets no grid and
        /// callers must handle the missing control.
        /// </summary>
        public static ArrayGridControl Create(Option optSet, CreateSettings fromSettings)
        {
            var realSet = optSet.GetAsSet(fromSettings.Lock);
            if (realSet.GetNumOptions() == 0) return null;

            return new ArrayGridControl(optSet, fromSettings);
        }

        private ArrayGridControl(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
            var manager = fromSettings.ChangeManager;

            m_grid_view = new ArrayGridView();
            MyControl.AddControl(m_grid_view);
            MyControl.Layout.AddControl(m_grid_view).LayoutProperties.Dock = DockPosition.Fill;

            var grid = GridView;

            // initialise grid
            grid.Size = new Size(grid.Size.Width, 20);
            // Setting ColumnCount to 1 creates an unnamed placeholder column. SetUpColumn removes
            // it when the first real column is added, so it never stays next to the named columns.
            grid.ColumnCount = 1;
            grid.Text = optSet.GetUserName(fromSettings.Lock);
            // Every handler below finds its option through the Option stored in the cell's Tag,
            // which SetRow assigns.
            grid.CellValidating += new DataGridViewCellValidatingEventHandler(grid_CellValidating);
            grid.CellBeginEdit += new DataGridViewCellCancelEventHandler(grid_CellBeginEdit);
            grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
            grid.SelectionChanged += new EventHandler(grid_SelectionChanged);
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.MultiSelect = false;
            grid.RowHeadersVisible = false;

            var base_array = Option.GetAsSet(fromSettings.Lock);
            var array_fst_el = new VariantData();
            // The value fetched for element 0 decides the layout. When it is non-null, each of its
            // options becomes a column titled with that field's user name. When it is null, the
            // elements are plain values and one column takes the array option's own user name.
            var arraySz = base_array.GetValue(0, array_fst_el);
            var fullname = Option.GetFullyQualifiedName(fromSettings.Lock);
            if (arraySz != null)
            {
                //
                // names
                for (int i = 0; i != arraySz.GetNumOptions(); ++i)
                {
                    var fieldData = Option.CreateHandle(fullname, 0, i, Option.Root);
                    SetUpColumn(fieldData.GetUserName(fromSettings.Lock), fieldData, fromSettings.Lock);
                }
            }
            else
            {
                var fieldData = Option.CreateHandle(fullname, 0, Option.Root);
                SetUpColumn(Option.GetUserName(fromSettings.Lock), fieldData, fromSettings.Lock);
            }

            // now fill rows
            grid.Rows.Add(base_array.GetNumOptions());
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            var set = Option.GetAsSet(settings.Lock);
            var fullname = Option.GetFullyQualifiedName(settings.Lock);

            var numOpts = set.GetNumOptions();

            // make rows
            var existingRows = GridView.Rows.Count;
            // Positive means rows to add and negative means rows to drop. For example, 5 rows and
            // 3 elements give -2, so the loop removes the last row twice. Rows go from the end so
            // the surviving rows keep their indexes and tags.
            var addRows = numOpts - existingRows;
            if (addRows > 0)
                GridView.Rows.Add(addRows);
            else
                while (addRows != 0)
                {
                    GridView.Rows.RemoveAt(GridView.Rows.Count - 1);
                    ++addRows;
                }

            // now fill rows
            for (int i = 0; i != numOpts; ++i)
            {
                // The handle's Index picks the row that SetRow fills.
                var fieldData = Option.CreateHandle(fullname, i, Option.Root);
                SetRow(fieldData, settings.Lock);
            }
        }

        /// <summary>
        /// Checkbox and combo edits would otherwise reach the option only on validation. This polls
        /// the single selected cell while it is in edit mode and submits a boolean as soon as it
        /// differs from the stored value. It submits a named constant once the drop-down list has
        /// closed.
        /// </summary>
        public override void IdleUpdate()
        {
            base.IdleUpdate();
            var grid = GridView;
            var sel = grid.SelectedCells;
            if (sel != null && sel.Count == 1)
            {
                var cell = sel[0];
                var opt = (Option)cell.Tag;
                if (cell.IsInEditMode)
                    using (var ol = new LcUOptionLock())
                    {
                        VariantData optionValue = opt.GetAsData(ol);
                        VariantDataType tp = optionValue.DataType;
                        if (tp == VariantDataType.Boolean)
                        {
                            // The stored value is compared first, so an unchanged checkbox does
                            // not cause a submit on every idle pass.
                            bool what_is_it = (bool)cell.EditedFormattedValue;
                            if (what_is_it != optionValue.ToBoolean())
                            {
                                optionValue = VariantData.FromBoolean(what_is_it);
                                ChangeManager.SetDataAt(opt, optionValue, null);
                            }
                        }
                        else if (tp == VariantDataType.NamedConstant)
                        {
                            var cmb = grid.EditingControl as DataGridViewComboBoxEditingControl;
                            if (!cmb.DroppedDown)
                            {
                                object value = cell.EditedFormattedValue;
                                var named_value = GetNameFor(opt, value);

                                SubmitValidEnum(opt, named_value, ol);
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Reverse lookup from a display label to its enum entry, building the constant from that
        /// entry's key and label. The first matching label wins, and null comes back when none
        /// matches; callers pass that null on to the submit.
        /// </summary>
        private NamedConstant GetNameFor(Option opt, object val)
        {
            var val_str = val.ToString();
            var nameMap = EnumControl.EnumValues(opt);
            foreach (var kvp in nameMap)
                if (kvp.Value == val_str)
                    return new NamedConstant(kvp.Key, kvp.Value);
            return null;
        }

        /// <summary>
        /// Fills one row for one element. The row tag and the one-based header are set only on the
        /// first fill, so element 0 shows "1". A plain value goes into column 0. For a set element,
        /// each field goes into the column whose name equals the field's user name, so SetUpColumn
        /// must have created a column under that same name.
        /// </summary>
        private void SetRow(Option opt, LcUOptionLock olock)
        {
            var grid = GridView;

            var row = grid.Rows[opt.Index];
            if (row.Tag == null)
            {
                row.Tag = opt;
                row.Resizable = DataGridViewTriState.False;
                row.HeaderCell.Value = (opt.Index + 1).ToString();
            }

            string name = null;

            if (opt.IsData())
            {
                VariantData val = opt.GetAsData(olock);
                if (name == null)
                {
                    name = Option.GetUserName(olock);
                    SetUpColumn(name, opt, olock);
                }

                var cell = row.Cells[0];
                // The tag must be set before CellText, because the named-constant path reads the
                // option back from the cell's Tag.
                cell.Tag = opt;
                var textVal = CellText(val, cell);
                SetDataSource(cell, val);
                cell.Value = textVal;
            }
            else
            {
                LcUOptionSet set = opt.GetAsSet(olock);
                var numOpt = set.GetNumOptions();
                var fullname = opt.OwnerPath;
                for (int i = 0; i != numOpt; ++i)
                {
                    var fieldData = Option.CreateHandle(fullname, opt.Index, i, opt.Root);
                    VariantData val = fieldData.GetAsData(olock);
                    // A field that is itself a set gives no data; this grid handles only one level
                    // of nesting.
                    if (val == null)
                        throw new Exception("ArrayControl - can't generate set within set, should have been other control");
                        
                    string userName = fieldData.GetUserName(olock);
                    // Without a user name, the value's runtime type name is used as the column key
                    // for the lookup.
                    if (string.IsNullOrEmpty(userName))
                        userName = val.GetType().ToString();
                    DataGridViewCell c = row.Cells[userName];
                    c.Tag = fieldData;
                    string textVal = CellText(val, c);
                    c.Value = textVal;
                }
            }
        }

        /// <summary>
        /// Reports the option of the first selected cell to the change manager, or null when
        /// nothing is selected.
        /// </summary>
        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            var sel = GridView.SelectedCells;
            if (sel != null && sel.Count >= 1)
            {
                var opt = (Option)sel[0].Tag;
                ChangeManager.SelectedOption = opt;
            }
            else
                ChangeManager.SelectedOption = null;
        }

        /// <summary>
        /// Cells without an Option tag refuse editing, because the validation and idle paths depend
        /// on that tag.
        /// </summary>
        private void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var op = OptionFor(e.ColumnIndex, e.RowIndex);
            if (op == null)
                e.Cancel = true;
        }

        private void grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            var col = e.ColumnIndex;
            var row = e.RowIndex;

            // Clicks on header cells arrive with index -1 and are ignored.
            if (row < 0 || col < 0)
                return;

            var cell = GridView.Rows[row].Cells[col];
            // Combo cells enter edit mode on the first click, so the list can be opened without a
            // second click.
            if (cell is DataGridViewComboBoxCell)
                GridView.BeginEdit(true);
        }

        /// <summary>
        /// Converts the typed text according to the stored option's data type and submits it. On
        /// success the text stays in the cell. On failure validation is cancelled, which keeps the
        /// user in the cell, and the cell shows the stored value again. Rows past the current
        /// element count are ignored.
        /// </summary>
        private void grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            using (var ol = new LcUOptionLock())
            {
                var gridCell = GetCell(e.ColumnIndex, e.RowIndex);
                var opt = OptionFor(gridCell);

                var numOpts = Option.GetAsSet(ol).GetNumOptions();
                if (numOpts <= e.RowIndex)
                    return;

                VariantData val = opt.GetAsData(ol);

                bool valid = true;
                var formattedValue = e.FormattedValue;
                var fmt = formattedValue.ToString();
                switch (val.DataType)
                {
                    case VariantDataType.Int32:
                        valid = IntControl.Submit(opt, ChangeManager, fmt, null, ol);
                        break;

                    case VariantDataType.Boolean:
                        // A case-insensitive "true" gives true, and any other text gives false.
                        // This matches the lowercase text CellText writes.
                        var isTrue = string.Compare(fmt, "true", true) == 0;
                        val = VariantData.FromBoolean(isTrue);
                        valid = ChangeManager.SetDataAt(opt, val, null);
                        break;

                    case VariantDataType.Double:
                    case VariantDataType.DoubleLength:
                    case VariantDataType.DoubleAngle:
                        valid = FloatControl.Submit((Option)gridCell.Tag, ChangeManager, fmt, null, ol);
                        break;

                    case VariantDataType.NamedConstant:
                        var named_value = GetNameFor(opt, formattedValue);
                        valid = SubmitValidEnum(opt, named_value, ol);
                        break;

                    case VariantDataType.DisplayString:
                        val = VariantData.FromDisplayString(fmt);
                        valid = ChangeManager.SetDataAt(opt, val, null);
                        break;

                    default:
                        // Only the types handled above get cells, so any other type is treated as
                        // an error.
                        throw new Exception("ArrayGridControl.grid_Validating - option at (" + e.ColumnIndex.ToString() + "," + e.RowIndex.ToString() + ") should not have been in grid");
                }

                if (valid)
                {
                    gridCell.Value = fmt;
                }
                else
                {
                    e.Cancel = true;
                    gridCell.Value = CellText(opt.GetAsData(ol), gridCell);
                }
            }
        }

        #region ArrayControl.IArrayPanel implementation

        /// <summary>
        /// Returns the lowest element index among the selected cells, read from each row's tag. For
        /// example, selected cells in the rows of elements 4 and 2 give 2. Returns -1 when nothing
        /// is selected.
        /// </summary>
        public int Selection
        {
            get
            {
                var sel = GridView.SelectedCells;
                if (sel == null || sel.Count == 0)
                    return -1;
                var min = Int32.MaxValue;
                var selCells = sel.Count;
                for (int col = 0; col != selCells; ++col)
                {
                    var row = GridView.Rows[sel[col].RowIndex];
                    var opt = (Option) row.Tag;
                    var ind = opt.Index;
                    if (ind < min)
                        min = ind;
                }
                return min;
            }
            // Keeps the column of the current selection, defaulting to 0, and moves the current
            // cell to the given row.
            set
            {
                var col = 0;
                var sel = GridView.SelectedCells;
                if (sel != null & sel.Count > 0)
                    col = sel[0].ColumnIndex;
                GridView.ClearSelection();
                GridView.CurrentCell = GridView.Rows[value].Cells[col];
            }
        }

        /// <summary>
        /// Always allows focus to leave this panel.
        /// </summary>
        public bool LoseFocus()
        {
            return true;
        }

        public ControlHandle Panel
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Handles only options that sit directly under this array. For an element handle
        /// (ParentIndex -1), Index is the row and column 0 is chosen. For a field handle,
        /// ParentIndex is the row and Index the column, with a fall back to column 0 when out of
        /// range; for example, field 2 of element 3 selects row 3, cell 2. Returns false when that
        /// row does not exist.
        /// </summary>
        public override bool TrySelectOption(Option opt)
        {
            using (var ol = new LcUOptionLock())
            {
                if (opt.OwnerPath == Option.GetFullyQualifiedName(ol))
                {
                    var ownerInd = opt.ParentIndex;
                    var ind = opt.Index;
                    var isTopLevel = ownerInd == -1;
                    var visI = isTopLevel ? ind : ownerInd;

                    var rows = GridView.Rows;
                    if (visI < rows.Count)
                    {
                        var row = rows[visI];
                        var cells = row.Cells;
                        if (isTopLevel || ind >= cells.Count)
                            ind = 0;
                        GridView.Focus();
                        GridView.ClearSelection();
                        GridView.CurrentCell = cells[ind];
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Turns a value into the cell's display text. For named constants it also refreshes the
        /// combo cell's items, as explained below.
        /// </summary>
        private string CellText(VariantData data, DataGridViewCell cell)
        {
            string ret = null;
            switch (data.DataType)
            {
                case VariantDataType.Int32:
                    ret = data.ToInt32().ToString();
                    break;

                case VariantDataType.Double:
                case VariantDataType.DoubleLength:
                case VariantDataType.DoubleAngle:
                    ret = data.ToAnyDouble().ToString();
                    break;

                case VariantDataType.DisplayString:
                    ret = data.ToDisplayString().ToString();
                    break;

                case VariantDataType.NamedConstant:
                    {
                        var named = data.ToNamedConstant();
                        ret = named.Name;
                        var cmb = (DataGridViewComboBoxCell)cell;
                        var opt = (Option)cmb.Tag;
                        var values = EnumControl.EnumValues(opt);
                        var items = cmb.Items;
                        string comboDisplay = null;
                        var count = values.Count;
                        // Each label is inserted at position i, pushing old items to the end. The
                        // trim loop then drops them. For example, old items [a,b] and labels
                        // [x,y,z] become [x,y,z,a,b] and then [x,y,z]. The items end up as exactly
                        // the current labels, in order.
                        for (int i = 0; i != count; ++i)
                        {
                            var namedValue = values[i];
                            var itemName = new NamedConstant(namedValue.Key, namedValue.Value);
                            var lbl = namedValue.Value;
                            items.Insert(i, lbl);
                            if (itemName == named)
                                comboDisplay = lbl;
                        }

                        // If no label matches the stored constant, the cell and the returned text
                        // are null.
                        cmb.Value = comboDisplay;
                        ret = comboDisplay;
                        while (items.Count > count)
                            items.RemoveAt(count);
                    }
                    break;

                case VariantDataType.Boolean:
                    ret = data.ToBoolean() ? "true" : "false";
                    break;
                default:
                    ret = "(unknown)";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// The result says whether the enum value was accepted; the host control is passed along
        /// with the change manager.
        /// </summary>
        private bool SubmitValidEnum(Option opt, NamedConstant value, LcUOptionLock olock)
        {
            return EnumControl.Submit(opt, value, ChangeManager, Control);
        }

        /// <summary>
        /// Returns the existing column of that name, or creates one whose kind follows the data
        /// type of initData. Named constants get a combo column pre-filled with their labels,
        /// booleans get a checkbox column, and any other type gets a text column. The header also
        /// serves as the column name that SetRow looks cells up by.
        /// </summary>
        private DataGridViewColumn SetUpColumn(string header, Option initData, LcUOptionLock olock)
        {
            var grid = GridView;
            VariantData data = initData.GetAsData(olock);

            DataGridViewColumn col;
            if (!grid.Columns.Contains(header))
            {
                int ndx = -1;
                if (grid.Columns.Count == 1 && grid.Columns[0].Name == string.Empty)
                    grid.Columns.Remove(string.Empty);
                if  (data.IsNamedConstant)
                {
                    var col_edit = new DataGridViewComboBoxColumn();
                    var rclColName = EnumControl.EnumValues(initData);
                    foreach (var kvp in rclColName)
                    {
                        col_edit.Items.Add(kvp.Value);
                    }

                    col_edit.Name = header;

                    ndx = grid.Columns.Add(col_edit);
                }
                else if (data.IsBoolean)
                {
                    var cell = new DataGridViewCheckBoxColumn();
                    cell.Name = header;
                    ndx = grid.Columns.Add(cell);
                }
                else
                    ndx = grid.Columns.Add(header, header);
                col = grid.Columns[ndx];
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                // Sorting is disabled because SetRow finds rows by element index, and reordering
                // would put values in the wrong rows.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            else
            {
                col = grid.Columns[header];
            }

            return col;
        }

        private DataGridViewCell GetCell(int column, int row)
        {
            return GridView.Rows[row].Cells[column];
        }

        /// <summary>
        /// Returns the Option from the cell's Tag, or null for cells SetRow has not filled.
        /// </summary>
        private Option OptionFor(DataGridViewCell cell)
        {
            return (Option)cell.Tag;
        }

        private Option OptionFor(int column, int row)
        {
            return OptionFor(GetCell(column, row));
        }

        private void SetDataSource(DataGridViewCell cell, VariantData data)
        {
            var fromNamed = new DataGridViewComboBoxColumn();
        }
        #endregion

        #region Accessors

        /// <summary>
        /// The DataGridView inside the wrapper view that is docked into this control.
        /// </summary>
        private DataGridView GridView { get { return m_grid_view.GridView; } }
        #endregion
    }
}
