/*
 * Shows an option set as a Windows Forms grid, with one row per member of the set and one column
 * per entry of element 0 (or a single column when the members are plain data). The constructor
 * builds the columns. Refresh then matches the row count to the set and fills each row through
 * SetRow, which stores Option handles in row and cell Tags. Every event handler reads those Tags
 * to find which option a cell edits. Edits go back through the change manager: CellValidating
 * submits typed text, while IdleUpdate pushes check-box and combo-box values as soon as they
 * change in edit mode.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    /// <summary>
    /// The control used to show sets-of-sets.
    /// </summary>
    class ArrayGridControl : SetControlHandle<LogContainer>, ArrayControl.IArrayPanel
    {
        /// <summary>
        /// Returns null instead of a control when the set has no members, so callers must handle a
        /// null result; for example, GetNumOptions of 0 gives null.
        /// </summary>
        public static ArrayGridControl Create(Option optSet, CreateSettings fromSettings)
        {
            int num = optSet.GetAsSet(fromSettings.Lock).GetNumOptions();
            return num == 0 ? (ArrayGridControl)null : new ArrayGridControl(optSet, fromSettings);
        }
        
        private ArrayGridControl(Option optSet, CreateSettings fromSettings)
          : base(optSet, fromSettings)
        {
            OptionsChangeManager changeManager = fromSettings.ChangeManager;
            // The wrapper view is added both as a child control and to the layout, docked to fill
            // the available space.
            this.m_grid_view = new ArrayGridView();
            this.MyControl.AddControl((ILogicalControl)this.m_grid_view);
            this.MyControl.Layout.AddControl((ILogicalComposite)this.m_grid_view).LayoutProperties.Dock = DockPosition.FILL;
            DataGridView grid_view = this.m_grid_view.GridView;
            // Keeps the current width and sets the height to 20.
            grid_view.Size = new System.Drawing.Size(grid_view.Size.Width, 20);
            // Creates one column up front; SetUpColumn removes a lone column with an empty name
            // before it adds its first named column.
            grid_view.ColumnCount = 1;
            grid_view.Text = optSet.GetUserName(fromSettings.Lock);
            grid_view.CellValidating += new DataGridViewCellValidatingEventHandler(this.grid_CellValidating);
            grid_view.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.grid_CellBeginEdit);
            grid_view.CellClick += new DataGridViewCellEventHandler(this.grid_CellClick);
            grid_view.SelectionChanged += new System.EventHandler(this.grid_SelectionChanged);
            // Rows are driven only by the option set in Refresh, so users cannot add or delete
            // them.
            grid_view.AllowUserToAddRows = false;
            grid_view.AllowUserToDeleteRows = false;
            grid_view.MultiSelect = false;
            grid_view.RowHeadersVisible = false;
            LcUOptionSet asSet = this.Option.GetAsSet(fromSettings.Lock);
            VariantData variantData = new VariantData();
            // When element 0 yields a subset, each option of that subset becomes a column named by
            // its user name. Otherwise a single column named after this option is built from
            // element 0's data.
            LcUOptionSet lcUoptionSet = asSet.GetValue(0, variantData);
            string fqn = this.Option.GetFullyQualifiedName(fromSettings.Lock);
            if (lcUoptionSet != (LcUOptionSet)null)
            {
                for (int i = 0; i != lcUoptionSet.GetNumOptions(); ++i)
                {
                    Option option = Option.CreateHandle(fqn, 0, i, this.Option.Root);
                    this.SetUpColumn(option.GetUserName(fromSettings.Lock), option, fromSettings.Lock);
                }
            }
            else
            {
                Option option = Option.CreateHandle(fqn, 0, this.Option.Root);
                this.SetUpColumn(this.Option.GetUserName(fromSettings.Lock), option, fromSettings.Lock);
            }
            // Adds one empty row per set member; the cells are filled later by Refresh through
            // SetRow.
            int rowIndex = grid_view.Rows.Add(asSet.GetNumOptions());
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            LcUOptionSet asSet = this.Option.GetAsSet(settings.Lock);
            string fqn = this.Option.GetFullyQualifiedName(settings.Lock);
            int numOptions = asSet.GetNumOptions();
            int count = this.GridView.Rows.Count;
            // A positive difference adds rows and a negative one removes rows from the end; for
            // example, 5 options and 7 rows give -2, so the last two rows are removed.
            int rowsToChange = numOptions - count;
            if (rowsToChange > 0)
            {
                this.GridView.Rows.Add(rowsToChange);
            }
            else
            {
                while (rowsToChange != 0)
                {
                    this.GridView.Rows.RemoveAt(this.GridView.Rows.Count - 1);
                    ++rowsToChange;
                }
            }
            // Every row is refilled from its option, because SetRow addresses rows by option
            // index.
            for (int key = 0; key != numOptions; ++key)
            {
                Option opt = Option.CreateHandle(fqn, key, this.Option.Root);
                this.SetRow(opt, settings.Lock);
            }
        }

        public override void IdleUpdate()
        {
            base.IdleUpdate();
            DataGridView gridView = this.GridView;
            DataGridViewSelectedCellCollection selectedCells = gridView.SelectedCells;
            // Acts only when exactly one cell is selected.
            if (selectedCells == null || selectedCells.Count != 1)
                return;
            DataGridViewCell cell = selectedCells[0];
            Option opt = (Option)cell.Tag;
            // Only a cell still in edit mode is pushed here, so check-box and combo-box changes
            // reach the change manager before the cell is validated.
            if (!cell.IsInEditMode)
                return;
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                VariantData asData = opt.GetAsData(olock);
                switch (asData.DataType)
                {
                    case VariantDataType.Boolean:
                        bool flag1 = (bool)cell.EditedFormattedValue;
                        // Skips submission when the edited value equals the stored one, so
                        // repeated idle passes do not resubmit it.
                        if (flag1 == asData.ToBoolean())
                            return;
                        VariantData data1 = VariantData.FromBoolean(flag1);
                        this.ChangeManager.SetDataAt(opt, data1, (LogControl)null);
                        break;
                    case VariantDataType.NamedConstant:
                        // While the drop-down list is open, nothing is submitted; the choice is
                        // taken on a later idle pass after the list closes.
                        if ((gridView.EditingControl as DataGridViewComboBoxEditingControl).DroppedDown)
                            break;
                        object editedFormattedValue = cell.EditedFormattedValue;
                        // Maps the displayed text back to a named constant before submitting it.
                        NamedConstant name = this.GetNameFor(opt, editedFormattedValue);
                        this.SubmitValidEnum(opt, name, olock);
                        break;
                }
            }
        }

        /// <summary>
        /// Compares the text of val with the Value side of each enum pair and builds a
        /// NamedConstant from the first match; returns null when no pair matches.
        /// </summary>
        private NamedConstant GetNameFor(Option opt, object val)
        {
            string b = val.ToString();
            foreach (KeyValuePair<string, string> keyValuePair in EnumControl.EnumValues(opt))
            {
                if (keyValuePair.Value == b)
                    return new NamedConstant(keyValuePair.Key, keyValuePair.Value);
            }
            return (NamedConstant)null;
        }

        private void SetRow(Option opt, LcUOptionLock olock)
        {
            // The row is found by the option's index, so Refresh must add the rows before calling
            // this.
            DataGridViewRow row = this.GridView.Rows[opt.Index];
            if (row.Tag == null)
            {
                // Done only the first time a row is filled: the row keeps its Option, cannot be
                // resized, and gets a 1-based header, so index 0 shows "1".
                row.Tag = (object)opt;
                row.Resizable = DataGridViewTriState.False;
                row.HeaderCell.Value = (object)(opt.Index + 1).ToString();
            }
            string header = (string)null;
            // A data member fills column 0 and first makes sure a column exists for it.
            if (opt.IsData())
            {
                VariantData asData = opt.GetAsData(olock);
                if (header == null)
                {
                    header = this.Option.GetUserName(olock);
                    this.SetUpColumn(header, opt, olock);
                }
                DataGridViewCell cell = row.Cells[0];
                // The Tag must be set before CellText, which reads it for named constants.
                cell.Tag = (object)opt;
                string str = this.CellText(asData, cell);
                this.SetDataSource(cell, asData);
                cell.Value = (object)str;
            }
            else
            {
                // A subset member fills one cell per entry, and each cell is found by the entry's
                // user name.
                int num1 = opt.GetAsSet(olock).GetNumOptions();
                string ownerPath = opt.OwnerPath;
                for (int index = 0; index != num1; ++index)
                {
                    Option opt1 = Option.CreateHandle(ownerPath, opt.Index, index, opt.Root);
                    VariantData asData = opt1.GetAsData(olock);
                    // Throws when an entry is itself a set, because only two levels of nesting fit
                    // in this grid.
                    if (asData == null)
                        throw new System.Exception("ArrayControl - can't generate set within set, should have been other control");
                    string userName = opt1.GetUserName(olock);
                    // An empty user name falls back to the data's type name, which must match a
                    // column name created earlier.
                    if (string.IsNullOrEmpty(userName))
                        userName = asData.GetType().ToString();
                    DataGridViewCell cell = row.Cells[userName];
                    // As in the data branch, the Tag is set before CellText reads it.
                    cell.Tag = (object)opt1;
                    string str = this.CellText(asData, cell);
                    cell.Value = (object)str;
                }
            }
        }

        private void grid_SelectionChanged(object sender, System.EventArgs e)
        {
            // The first selected cell's option becomes the change manager's selection; with no
            // selection, it is cleared to null.
            DataGridViewSelectedCellCollection selectedCells = this.GridView.SelectedCells;
            if (selectedCells != null && selectedCells.Count >= 1)
            {
                Option selected = (Option)selectedCells[0].Tag;
                this.ChangeManager.SelectedOption = selected;
            }
            else
                this.ChangeManager.SelectedOption = (Option)null;
        }

        private void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Editing is cancelled for any cell that has no Option in its Tag.
            if (this.OptionFor(e.ColumnIndex, e.RowIndex) != null)
                return;
            e.Cancel = true;
        }

        private void grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int columnIndex = e.ColumnIndex;
            int rowIndex = e.RowIndex;
            // Negative indexes mean a header was clicked, which is ignored.
            if (rowIndex < 0 || columnIndex < 0)
                return;
            // Combo-box cells enter edit mode on a single click.
            if (this.GridView.Rows[rowIndex].Cells[columnIndex] is DataGridViewComboBoxCell)
                this.GridView.BeginEdit(true);
        }

        private void grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                DataGridViewCell cell = this.GetCell(e.ColumnIndex, e.RowIndex);
                Option option = this.OptionFor(cell);
                // When the row index is past the last option of the set, the handler returns
                // here without submitting anything.
                if (e.RowIndex >= this.Option.GetAsSet(olock).GetNumOptions())
                    return;
                VariantData asData = option.GetAsData(olock);
                bool flag = true;
                object formattedValue = e.FormattedValue;
                string str = formattedValue.ToString();
                // Each data type goes to its own submitter, and each submitter returns whether the
                // value was accepted. For Boolean, the text is compared to "true" ignoring case.
                // Any other type throws.
                switch (asData.DataType)
                {
                    case VariantDataType.Int32:
                        flag = IntControl.Submit(option, this.ChangeManager, str, (LogControl)null, olock);
                        break;
                    case VariantDataType.Double:
                    case VariantDataType.DoubleLength:
                    case VariantDataType.DoubleAngle:
                        flag = FloatControl.Submit((Option)cell.Tag, this.ChangeManager, str, (LogControl)null, olock);
                        break;
                    case VariantDataType.DisplayString:
                        VariantData data1 = VariantData.FromDisplayString(str);
                        flag = this.ChangeManager.SetDataAt(option, data1, (LogControl)null);
                        break;
                    case VariantDataType.Boolean:
                        VariantData data2 = VariantData.FromBoolean(string.Compare(str, "true", true) == 0);
                        flag = this.ChangeManager.SetDataAt(option, data2, (LogControl)null);
                        break;
                    case VariantDataType.NamedConstant:
                        NamedConstant nameFor = this.GetNameFor(option, formattedValue);
                        flag = this.SubmitValidEnum(option, nameFor, olock);
                        break;
                    default:
                        throw new System.Exception("ArrayGridControl.grid_Validating - option at (" + e.ColumnIndex.ToString() + "," + e.RowIndex.ToString() + ") should not have been in grid");
                }
                // On success the cell shows the submitted text. On failure the event is cancelled,
                // which keeps the cell in edit mode, and the cell shows the stored value again.
                if (flag)
                    cell.Value = (object)str;
                else
                {
                    e.Cancel = true;
                    cell.Value = (object)this.CellText(option.GetAsData(olock), cell);
                }
            }
        }

        /// <summary>
        /// Gets the smallest option index among the selected cells' rows, or -1 when nothing is
        /// selected; for example, selected rows for indexes 3 and 1 give 1.
        /// </summary>
        public int Selection
        {
            get
            {
                DataGridViewSelectedCellCollection selectedCells = this.GridView.SelectedCells;
                if (selectedCells == null || selectedCells.Count == 0)
                    return -1;
                int val1 = int.MaxValue;
                int count = selectedCells.Count;
                for (int index = 0; index != count; ++index)
                {
                    int index1 = ((Option)this.GridView.Rows[selectedCells[index].RowIndex].Tag).Index;
                    if (index1 < val1)
                        val1 = index1;
                }
                return val1;
            }
            // Moves the current cell to row value while keeping the first selected cell's column
            // (column 0 if none); value must be a valid row index.
            set
            {
                int columnIndex = 0;
                DataGridViewSelectedCellCollection selectedCells = this.GridView.SelectedCells;
                if (selectedCells != null && selectedCells.Count > 0)
                    columnIndex = selectedCells[0].ColumnIndex;
                this.GridView.ClearSelection();
                this.GridView.CurrentCell = this.GridView.Rows[value].Cells[columnIndex];
            }
        }

        /// <summary>
        /// Always allows focus to leave.
        /// </summary>
        public bool LoseFocus()
        {
            return true;
        }

        public ControlHandle Panel
        {
            get
            {
                return (ControlHandle)this;
            }
        }

        /// <summary>
        /// Selects the cell for opt only when opt belongs to this set and returns whether it did. A
        /// ParentIndex of -1 means opt is a direct member: its index picks the row and column 0 is
        /// used. Otherwise ParentIndex picks the row and the index picks the column, falling back
        /// to 0 when out of range; for example, parent 2 and index 1 give row 2, cell 1.
        /// </summary>
        public override bool TrySelectOption(Option opt)
        {
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                if (!(opt.OwnerPath == this.Option.GetFullyQualifiedName(olock)))
                    return false;
                int parentIndex = opt.ParentIndex;
                int index = opt.Index;
                bool flag = parentIndex == -1;
                int val1 = flag ?  index : parentIndex;
                DataGridViewRowCollection rows = this.GridView.Rows;
                if (val1 < rows.Count)
                {
                    DataGridViewCellCollection cells = rows[val1].Cells;
                    if (flag || index >= cells.Count)
                        index = 0;
                    this.GridView.Focus();
                    this.GridView.ClearSelection();
                    this.GridView.CurrentCell = cells[index];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the display text for data. Named constants also refill the combo box's items, so
        /// the cell must be a combo-box cell whose Tag holds its Option. An unmatched named
        /// constant gives null, and an unhandled type gives "(unknown)".
        /// </summary>
        private string CellText(VariantData data, DataGridViewCell cell)
        {
            string str = (string)null;
            switch (data.DataType)
            {
                case VariantDataType.Int32:
                    str = data.ToInt32().ToString();
                    break;
                case VariantDataType.Double:
                case VariantDataType.DoubleLength:
                case VariantDataType.DoubleAngle:
                    str = data.ToAnyDouble().ToString();
                    break;
                case VariantDataType.DisplayString:
                    str = data.ToDisplayString().ToString();
                    break;
                case VariantDataType.NamedConstant:
                    NamedConstant namedConstant = data.ToNamedConstant();
                    str = namedConstant.Name;
                    DataGridViewComboBoxCell comboBoxCell = (DataGridViewComboBoxCell)cell;
                    List<KeyValuePair<string, string>> keyValuePairList = EnumControl.EnumValues((Option)comboBoxCell.Tag);
                    DataGridViewComboBoxCell.ObjectCollection items = comboBoxCell.Items;
                    string itemStr = (string)null;
                    int num = keyValuePairList.Count;
                    for (int index = 0; index != num; ++index)
                    {
                        KeyValuePair<string, string> keyValuePair = keyValuePairList[index];
                        NamedConstant namedConst = new NamedConstant(keyValuePair.Key, keyValuePair.Value);
                        string obj = keyValuePair.Value;
                        // New items are inserted at the front, which pushes any older items past
                        // position num.
                        items.Insert(index, (object)obj);
                        if (namedConst == namedConstant)
                            itemStr = obj;
                    }
                    comboBoxCell.Value = (object)itemStr;
                    str = itemStr;
                    // Removes the older items left after the inserted ones; for example, 3 old
                    // items plus 3 inserted make 6, and indexes 3 to 5 are removed.
                    while (items.Count > num)
                        items.RemoveAt(num);
                    break;
                case VariantDataType.Boolean:
                    str = data.ToBoolean() ? "true" : "false";
                    break;
                default:
                    str = "(unknown)";
                    break;
            }
            return str;
        }

        private bool SubmitValidEnum(Option opt, NamedConstant value, LcUOptionLock olock)
        {
            // Hands the submission to EnumControl.Submit together with this handle's control.
            return EnumControl.Submit(opt, value, this.ChangeManager, this.Control);
        }

        /// <summary>
        /// Returns the existing column when one named header is already present, so the repeated
        /// calls from SetRow do not add duplicates. Named constants get a combo-box column listing
        /// the enum display values, booleans get a check-box column, and other types get a text
        /// column.
        /// </summary>
        private DataGridViewColumn SetUpColumn(string header, Option initData, LcUOptionLock olock)
        {
            DataGridView gridView = this.GridView;
            VariantData asData = initData.GetAsData(olock);
            DataGridViewColumn dataGridViewColumn;
            if (!gridView.Columns.Contains(header))
            {
                int index = -1;
                if (gridView.Columns.Count == 1 && gridView.Columns[0].Name == string.Empty)
                    gridView.Columns.Remove(string.Empty);
                if (asData.IsNamedConstant)
                {
                    DataGridViewComboBoxColumn viewComboBoxColumn = new DataGridViewComboBoxColumn();
                    foreach (KeyValuePair<string, string> keyValuePair in EnumControl.EnumValues(initData))
                        viewComboBoxColumn.Items.Add((object)keyValuePair.Value);
                    viewComboBoxColumn.Name = header;
                    index = gridView.Columns.Add((DataGridViewColumn)viewComboBoxColumn);
                }
                else if (asData.IsBoolean)
                {
                    DataGridViewCheckBoxColumn columnBoxColumn = new DataGridViewCheckBoxColumn();
                    columnBoxColumn.Name = header;
                    index = gridView.Columns.Add((DataGridViewColumn)columnBoxColumn);
                }
                else
                    index = gridView.Columns.Add(header, header);
                dataGridViewColumn = gridView.Columns[index];
                // Columns fill the width and sorting is turned off, because rows are addressed by
                // option index.
                dataGridViewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            else
                dataGridViewColumn = gridView.Columns[header];
            return dataGridViewColumn;
        }

        private DataGridViewCell GetCell(int column, int row)
        {
            return this.GridView.Rows[row].Cells[column];
        }

        private Option OptionFor(DataGridViewCell cell)
        {
            // Gives null for a cell whose Tag holds no Option.
            return (Option)cell.Tag;
        }

        private Option OptionFor(int column, int row)
        {
            return this.OptionFor(this.GetCell(column, row));
        }

        private void SetDataSource(DataGridViewCell cell, VariantData data)
        {
            DataGridViewComboBoxColumn viewComboBoxColumn = new DataGridViewComboBoxColumn();
        }

        private DataGridView GridView
        {
            get
            {
                return this.m_grid_view.GridView;
            }
        }

        /// <summary>
        /// The wrapper that owns the DataGridView; it is created and added to the layout in the
        /// constructor.
        /// </summary>
        private ArrayGridView m_grid_view;
    }
}
