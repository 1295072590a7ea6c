/*
 * Shows a list of boolean line items in a grid, one condition per row, with combo-box columns for
 * negation, open bracket, close bracket and the operator that joins a row to the next. Items come
 * in through AddItem, UpdateItem or Update, which reloads from ConditionEnumerator, and each row
 * keeps its item in Tag. User edits are committed at once, written back into that item by
 * OnCellValueChanged, then passed to the optional ILogicGridBinding and the public events. The
 * m_updating flag is raised while code changes the grid, so the value, removal and selection
 * handlers do not report those changes back. Menu commands reach the *_OnCmd and *_OnCmdUI methods
 * by name through reflection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.WinformsWrappers;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;

namespace Autodesk.Pelvotor.Gui.Common.LogicGrid
{
  public partial class LogicGrid<ConditionType> : LogComposite, ICommandHandler where ConditionType : PelvoTor.clr.LcOpBoolLineItem
  {
    // *************************************
    // Events
    // *************************************

    event EventHandler mSelectionChanged;
    /// <summary>
    /// Raised only for selection changes made while m_updating is clear; Update also raises it
    /// itself when the item that was selected is gone after a reload.
    /// </summary>
    public event System.EventHandler SelectionChanged
    {
      add { mSelectionChanged += value; }
      remove { mSelectionChanged -= value; }
    }

    /// <summary>
    /// LogicGridArgs carries the item, a row index and one extra int whose meaning depends on the
    /// event: the column for CellChanged, the new row for ItemMoved, and -1 for added, updated and
    /// deleted rows.
    /// </summary>
    public delegate void LogicGridEventHandler(object sender, LogicGridArgs e);

    /// <summary>
    /// Raised after a user edit has been copied into the row's item and the binding has been told;
    /// cells of columns added through AddColumn raise it too, with the item left unchanged.
    /// </summary>
    event LogicGridEventHandler mCellChanged;
    public event LogicGridEventHandler CellChanged
    {
      add { mCellChanged += value; }
      remove { mCellChanged -= value; }
    }

    /// <summary>
    /// Raised by AddItem for every new row, so Update raises it once per reloaded item; it fires
    /// while m_updating is still set.
    /// </summary>
    event LogicGridEventHandler mItemAdded;
    public event LogicGridEventHandler ItemAdded
    {
      add { mItemAdded += value; }
      remove { mItemAdded -= value; }
    }

    event LogicGridEventHandler mItemUpdated;
    public event LogicGridEventHandler ItemUpdated
    {
      add { mItemUpdated += value; }
      remove { mItemUpdated -= value; }
    }


    /// <summary>
    /// Item is always null here; RowIndex is the old position and Value the new one.
    /// </summary>
    event LogicGridEventHandler mItemMoved;
    public event LogicGridEventHandler ItemMoved
    {
      add { mItemMoved += value; }
      remove { mItemMoved -= value; }
    }

    /// <summary>
    /// Raised for rows the user deletes, for DeleteItem and for rows removed through Rows, but not
    /// for rows removed by Clear or MoveItem, which set m_updating first.
    /// </summary>
    event LogicGridEventHandler mItemDeleted;
    public event LogicGridEventHandler ItemDeleted
    {
      add { mItemDeleted += value; }
      remove { mItemDeleted -= value; }
    }

    // *************************************
    // Member data
    // *************************************

    private NWDataGridView m_grid = null;  // our actual grid control

    /// <summary>
    /// Each combo column has two items and the code depends on their positions: item 0 means set
    /// (NOT, bracket, AND) and item 1 means not set, or OR in the operand column. The constructor
    /// orders them negated, open bracket, close bracket, operand; AddColumn inserts user columns
    /// just before the close bracket column.
    /// </summary>
    private DataGridViewComboBoxColumn m_negated_column = null;
    private DataGridViewComboBoxColumn m_openbracket_column = null;
    private DataGridViewComboBoxColumn m_closebracket_column = null;
    private DataGridViewComboBoxColumn m_operand_column = null;

    /// <summary>
    /// Set while the grid is changed from code (AddItem, UpdateItem, MoveItem, Clear), so that
    /// OnCellValueChanged, OnDeleteRow and OnSelectionChanged skip the grid events those changes
    /// raise. Every method that sets it clears it again at its end.
    /// </summary>
    private bool m_updating = false;
    private bool m_allow_negation = true;

    /// <summary>
    /// Can be assigned once only; see the DataBinding setter.
    /// </summary>
    private ILogicGridBinding m_databinding = null;

    /// <summary>
    /// Read by Update, which walks it forward with MoveNext and never resets it, so the caller must
    /// hand in a fresh enumerator before each Update to get rows back.
    /// </summary>
    private System.Collections.Generic.IEnumerator<ConditionType> m_enumerator = null;
    

    // *************************************
    // Construction
    // *************************************
    public LogicGrid()
    {
      // The grid is both added as a child control and registered with the layout, docked to fill
      // the whole composite.
      Name = "LogicGrid";

      m_grid = new NWDataGridView();

      m_grid.Name = "LogicGrid";
      AddControl(m_grid);
      IControlLayoutItem layoutItem = this.Layout.AddControl(m_grid);
      layoutItem.LayoutProperties.Dock = DockPosition.Fill;

      // The command file is looked for until one load succeeds; a missing file warns once, then
      // later instances stay silent. Only the instance that loads the file registers itself as
      // command handler with the main window, and only when the security check passes.
      if (!LogicGridStatics.MenuLoaded)
      {
        string commandFile = "LogicGridCommands.xml";
        string filename;
        // FindDataFile looks in the layout data folder and hands the full path back through
        // filename.
        if (PelvoTor.clr.LcUResource.FindDataFile(DisplaySettings.LayoutSubDir, commandFile, out filename, 60))   // like 60, permissive...
        {
          CommandManager.AddCommands(CommandDocument.LoadFile(filename).GetCommandStructureDefinition());
          if (PelvoTor.clr.LcOpSecurity.Check("commands.LogicalExpressionsCategory"))
          {
            NWForm.ApplicationMainWnd.AddCommandHandler(this);
          }
          LogicGridStatics.MenuLoaded = true;
        }
        else if (!LogicGridStatics.MenuWarningIssued)
        {
          // The warning is posted through the error service rather than thrown, so the grid still
          // works, only without its menu commands.
          String encoded = String.Format("Failed to find command file, {0} \n", commandFile);
          PelvoTor.clr.LcUError.PostWideString(PelvoTor.clr.LcUSysError.Severity.eWARNING, encoded);
          LogicGridStatics.MenuWarningIssued = true;
        }
      }

      // Rows come only from AddItem and Update; the user can delete one (which goes through
      // OnDeleteRow) but not add one. With MultiSelect off there is at most one selected row,
      // which is why SelectedIndex and the commands read only SelectedRows[0].
      m_grid.AllowUserToAddRows = false;
      m_grid.AllowUserToDeleteRows = true;
      m_grid.MultiSelect = false;

      m_grid.RowHeadersVisible = false;
      m_grid.ColumnHeadersVisible = true;

      m_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      // EditOnEnter opens the combo as soon as the cell is entered; together with
      // OnCellDirtyStateChanged, a choice reaches the item right away.
      m_grid.EditMode = DataGridViewEditMode.EditOnEnter;

      // The first four handlers keep the items in step with the grid; the mouse, key and help
      // handlers below forward input to the composite's own event methods.
      m_grid.SelectionChanged += new EventHandler(OnSelectionChanged);
      m_grid.CurrentCellDirtyStateChanged += new EventHandler(OnCellDirtyStateChanged);
      m_grid.CellValueChanged += new DataGridViewCellEventHandler(OnCellValueChanged);
      m_grid.RowsRemoved += new DataGridViewRowsRemovedEventHandler(OnDeleteRow);
      m_grid.MouseUp += new MouseEventHandler(this.OnMouseUp);
      m_grid.MouseDown += new MouseEventHandler(this.OnMouseDown);
      m_grid.MouseClick += new MouseEventHandler(this.OnMouseClick);
      m_grid.MouseDoubleClick += new MouseEventHandler(this.OnMouseDoubleClick);
      m_grid.MouseEnter += new EventHandler(this.OnMouseEnter);
      m_grid.MouseHover += new EventHandler(this.OnMouseHover);
      m_grid.MouseLeave += new EventHandler(this.OnMouseLeave);
      m_grid.MouseMove += new MouseEventHandler(this.OnMouseMove);
      m_grid.MouseWheel += new MouseEventHandler(this.OnMouseWheel);
      m_grid.KeyDown += new KeyEventHandler(this.OnKeyDown);
      m_grid.KeyUp += new KeyEventHandler(this.OnKeyUp);
      m_grid.HelpRequested += new HelpEventHandler(this.OnHelpRequested);

      m_openbracket_column = new DataGridViewComboBoxColumn();
      m_negated_column = new DataGridViewComboBoxColumn();
      m_operand_column = new DataGridViewComboBoxColumn();
      m_closebracket_column = new DataGridViewComboBoxColumn();

      m_grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      // This order fixes the column indexes the Set*, Has* and OnCellValueChanged methods look up
      // through each column's Index.
      m_grid.Columns.AddRange(new DataGridViewColumn[] { m_negated_column, m_openbracket_column, m_closebracket_column, m_operand_column });

      // The blank second entry is what SetNegated writes for false, and what OnCellValueChanged
      // reads back as false; display style Nothing hides the drop-down button so the cell reads as
      // plain text.
      string[] negated_items = { NWString.GetResString("LogicGrid_LogicalNOT"), "" };
      m_negated_column.Items.AddRange(negated_items);
      m_negated_column.Name = NWString.GetResString("LogicGrid_NegatedCol");
      m_negated_column.HeaderText = NWString.GetResString("LogicGrid_LogicalNOT");
      m_negated_column.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
      m_negated_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      
      string[] openbracket_items = { NWString.GetResString("LogicGrid_OpenBracket"), "" };
      m_openbracket_column.Items.AddRange(openbracket_items);
      m_openbracket_column.Name = NWString.GetResString("LogicGrid_OpenBracketCol");
      m_openbracket_column.HeaderText = NWString.GetResString("LogicGrid_OpenBracket");
      m_openbracket_column.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
      m_openbracket_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      
      string[] closebracket_items = { NWString.GetResString("LogicGrid_CloseBracket"), "" };
      m_closebracket_column.Items.AddRange(closebracket_items);
      m_closebracket_column.Name = NWString.GetResString("LogicGrid_CloseBracketCol");
      m_closebracket_column.HeaderText = NWString.GetResString("LogicGrid_CloseBracket");
      m_closebracket_column.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
      m_closebracket_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

      // AND is item 0 and OR item 1; OnCellValueChanged compares against item 1 to pick OR, and
      // SetOperator writes an empty string rather than an item for a row with no operator.
      string[] operand_items = { NWString.GetResString("LogicGrid_LogicalAND"), NWString.GetResString("LogicGrid_LogicalOR") };
      m_operand_column.Items.AddRange(operand_items);
      m_operand_column.Name = NWString.GetResString("LogicGrid_OperandCol");
      m_operand_column.HeaderText = NWString.GetResString("LogicGrid_OperandCol");      
      m_operand_column.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
      m_operand_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      
      // Blocks editing of the last row's operator cell; see m_grid_CellBeginEdit.
      m_grid.CellBeginEdit += new DataGridViewCellCancelEventHandler(m_grid_CellBeginEdit);
    }

    

    /// <summary>
    /// Reports the inner grid's size, not the composite's own.
    /// </summary>
    public override System.Drawing.Size Size
    {
      get { return m_grid.Size; }
      set 
      {
        //MinimumSize is value and Size is Max(MinimumSize, value).
        m_grid.MinimumSize = value;
        // With MinimumSize set to the same value first, later layout can grow the grid but not
        // shrink it below the size given here.
        m_grid.Size = value;
      }
    }

    // Convenience wrapper.  For complete control use AddColumn with reference to 
    // m_grid.Columns collection
    public int AddColumn(string title, eColumnType type, bool readOnly)
    {
      // Only Text and CheckBox are handled; any other value throws. The new column's index is
      // returned, and inserting it shifts the close bracket and operand columns right by one.
      DataGridViewColumn newColumn = null;
      switch (type)
      {
        case eColumnType.CheckBox:
          newColumn = new DataGridViewCheckBoxColumn();
          break;
        case eColumnType.Text:
          newColumn = new DataGridViewTextBoxColumn();
          break;
        default:
          throw new ArgumentException("Unrecognised column type");
      }

      if (newColumn != null)
      {
        newColumn.ReadOnly = readOnly;
        return MakeCommonColumnProps(title, newColumn);
      }
      else
        return -1;
    }


    /// <summary>
    /// The title serves as both header and name. Columns fill the spare width with equal weight and
    /// cannot be sorted, so clicking a header cannot reorder rows, whose order is the order of the
    /// expression.
    /// </summary>
    private int MakeCommonColumnProps(string title, DataGridViewColumn column)
    {
      column.HeaderText = title;
      column.Name = title;
      column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      column.SortMode = DataGridViewColumnSortMode.NotSortable;
      column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      column.FillWeight = 1.0f;
      column.Visible = true;
      // Example: with the four fixed columns at 0 to 3, the first added column goes in at 2, the
      // close bracket moves to 3 and the operand to 4.
      m_grid.Columns.Insert(m_closebracket_column.Index, column); // always add just before the close bracket column

      return column.Index;
    }

    /// <summary>
    /// Hiding the column also hides the NOT command, through LogicGrid_LogicalNOT_OnCmdUI; negation
    /// values already on items are kept.
    /// </summary>
    public bool AllowNegation
    {
      get { return m_allow_negation; }
      set { m_allow_negation = value; m_negated_column.Visible = m_allow_negation; }
    }

    public bool ShowHeaders
    {
      get { return m_grid.ColumnHeadersVisible; }
      set { m_grid.ColumnHeadersVisible = value; }
    }

    public string NegatedColumnHeader
    {
      get { return m_negated_column.HeaderText; }
      set { m_negated_column.HeaderText = value; }
    }

    public string OpenBracketColumnHeader
    {
      get { return m_openbracket_column.HeaderText; }
      set { m_openbracket_column.HeaderText = value; }
    }
    public string CloseBracketColumnHeader
    {
      get { return m_closebracket_column.HeaderText; }
      set { m_closebracket_column.HeaderText = value; }
    }
    public string OperandColumnHeader
    {
      get { return m_operand_column.HeaderText; }
      set { m_operand_column.HeaderText = value; }
    }


    public int Count
    {
      get { return m_grid.Rows.Count; }
    }

    /// <summary>
    /// Rows and Columns expose the grid's own collections, so changes made through them skip
    /// m_updating and the row Tag handling done by AddItem.
    /// </summary>
    public DataGridViewRowCollection Rows
    {
      get { return m_grid.Rows; }
    }

    public DataGridViewColumnCollection Columns
    {
      get { return m_grid.Columns; }
    }

    // ************************************
    // Event Handlers
    // ************************************

    private void m_grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
    {
      // Always disable edit of last item's operand, it should not be modified by the user
      if (e.ColumnIndex == m_operand_column.Index && e.RowIndex == m_grid.Rows.Count - 1)
      {
        // The last row's operator is managed by MoveItem, OnDeleteRow and the NoOperator command
        // instead of by hand.
        e.Cancel = true;
      }
    }


    /// <summary>
    /// Combo and check-box cells are committed as soon as they turn dirty, so CellValueChanged
    /// fires when a value is picked, not when the cell loses focus; text cells commit in the usual
    /// way.
    /// </summary>
    private void OnCellDirtyStateChanged(object sender, EventArgs e)
    {
      // If this is our combo box, then we need to commit the edit right away so we set the databound combo column from the grid
      DataGridViewComboBoxCell cbCell = m_grid.CurrentCell as DataGridViewComboBoxCell;
      if (cbCell != null)
      {
        m_grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
      }
      else
      {
        DataGridViewCheckBoxCell chCell = m_grid.CurrentCell as DataGridViewCheckBoxCell;
        if (chCell != null)
        {
          m_grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
      }
    }

    /// <summary>
    /// Header cells give negative indexes and are skipped, as are changes made under m_updating.
    /// Cell writes from menu commands run with the flag clear, so they pass through here too and
    /// reach the item, the binding and CellChanged.
    /// </summary>
    private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
    {

      // return if its not one of our combo column cells
      if (e.RowIndex < 0 || e.ColumnIndex < 0 || m_updating)
        return;

      // The row's Tag gives the item to change; for columns added through AddColumn, none of the
      // branches below applies and only the notifications run.
      DataGridViewComboBoxCell combo = m_grid.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewComboBoxCell;
      ConditionType container = GetItem(m_grid.Rows[e.RowIndex]);

      if (e.ColumnIndex == m_negated_column.Index)
      {
        // Null and the empty item mean false. Any other value counts as set.
        bool negated = combo.Value != null && !String.IsNullOrEmpty(combo.Value.ToString());
        container.SetNegated(negated);
      }
      else if (e.ColumnIndex == m_openbracket_column.Index)
      {
        bool obracket = combo.Value != null && !String.IsNullOrEmpty(combo.Value.ToString());
        container.SetOpenBracket(obracket);
      }
      else if (e.ColumnIndex == m_closebracket_column.Index)
      {
        bool cbracket = combo.Value != null && !String.IsNullOrEmpty(combo.Value.ToString());
        container.SetClosedBracket(cbracket);
      }
      else if (e.ColumnIndex == m_operand_column.Index)
      {
        if (String.IsNullOrEmpty(combo.Value.ToString()))
        {
          container.ClearOperator();
        }
        else
        {
          PelvoTor.clr.LcOpBoolEval.OpType op = PelvoTor.clr.LcOpBoolEval.OpType.eAND;
          // The comparison is by text, ignoring case; any non-empty value other than item 1's text
          // gives AND. Example: choosing the OR entry sets eOR, while choosing AND keeps the
          // default eAND.
          if (String.Equals(combo.Value.ToString(), combo.Items[1].ToString(), StringComparison.OrdinalIgnoreCase))
            op = PelvoTor.clr.LcOpBoolEval.OpType.eOR;

          container.SetOperator(op);
        }
      }

      // Notify our external bindings that the cell has changed if necessary
      if (DataBinding != null)
      {
        // The binding is told before the public event, so CellChanged handlers see the binding
        // already updated.
        DataBinding.CellChanged(container, e.RowIndex, e.ColumnIndex);
      }

      // Notify any 3rd parties that they have changed a cell!
      if (mCellChanged != null)
      {
        LogicGridArgs cellArgs = new LogicGridArgs(container, e.RowIndex, e.ColumnIndex);
        mCellChanged(this, cellArgs);
      }
    }
    
    
    /// <summary>
    /// Does not set m_updating, so clearing a selection raises SelectionChanged.
    /// </summary>
    public void ClearSelection()
    {
      DataGridViewSelectedRowCollection sel = m_grid.SelectedRows;

      foreach (DataGridViewRow row in sel)
      {
        row.Selected = false;
      }
    }

    /// <summary>
    /// Returns -1 when no row is selected.
    /// </summary>
    public int SelectedIndex
    {
      get {
        if (m_grid.SelectedRows.Count > 0)
        {
          return m_grid.SelectedRows[0].Index;
        }
        
        return -1;
      }

      // The old selection is always cleared first; an index out of range leaves nothing selected.
      // Example: setting 5 on a three-row grid only clears the selection.
      set
      {
        ClearSelection();
        if (value >= 0 && value < m_grid.Rows.Count)
        {
          m_grid.Rows[value].Selected = true;
        }
      }
    }

    /// <summary>
    /// The condition of the selected row, or null when no row is selected.
    /// </summary>
    public ConditionType SelectedItem
    {
      get
      {
        int index = SelectedIndex;
        return index < 0 ? null : GetItem(m_grid.Rows[index]);
      }
    }

    /// <summary>
    /// The condition a row shows (kept in the row's Tag by AddItem and UpdateItem).
    /// </summary>
    private ConditionType GetItem(DataGridViewRow row)
    {
      // Returns null when the Tag holds no ConditionType, which VerifyLogic reports as
      // eVERIFY_NO_CONDITION.
      return row.Tag as ConditionType;
    }

    /// <summary>
    /// Checks that the rows make one expression: there is a row, every row holds a condition,
    /// brackets pair up in order, and every row but the last joins the next with an operator.
    /// With report set the result is shown to the user.
    /// </summary>
    private PelvoTor.clr.LcOpBoolLineItemSet.VerificationResult VerifyLogic(bool report)
    {
      var result = PelvoTor.clr.LcOpBoolLineItemSet.VerificationResult.eVERIFY_OK;
      // open counts brackets still unclosed; the loop stops at the first error, and on a row with
      // both brackets the open is counted before the close, so the row nets zero.
      int open = 0;
      if (m_grid.Rows.Count == 0)
        result = PelvoTor.clr.LcOpBoolLineItemSet.VerificationResult.eVERIFY_EMPTY;
      // Example: three rows with open bracket, nothing, close bracket and operators AND, OR, none:
      // open goes 1, 1, 0 and only the last row lacks an operator, so the result is eVERIFY_OK. If
      // the middle row had no operator, HasOperator() false equals (1 == 2) false, giving
      // eVERIFY_INCORRECT_OP.
      for (int i = 0; i != m_grid.Rows.Count && result == PelvoTor.clr.LcOpBoolLineItemSet.VerificationResult.eVERIFY_OK; ++i)
      {
        ConditionType item = GetItem(m_grid.Rows[i]);
        if (item == null)
          result = PelvoTor.clr.LcOpBoolLineItemSet.VerificationResult.eVERIFY_NO_CONDITION;
        else if (item.HasOpenBracket())
          ++open;
        // A closing bracket error on a row is checked before the operator test, so that row
        // reports eVERIFY_TOO_MANY_CLOSED.
        if (item != null && item.HasClosedBracket() && --open < 0)
          result = PelvoTor.clr.LcOpBoolLineItemSet.VerificationResult.eVERIFY_TOO_MANY_CLOSED;
        else if (item != null && item.HasOperator() == (i == m_grid.Rows.Count - 1))
          result = PelvoTor.clr.LcOpBoolLineItemSet.VerificationResult.eVERIFY_INCORRECT_OP;
      }
      // Unclosed brackets are reported only after every row has passed, since an open count above
      // zero is normal partway through.
      if (result == PelvoTor.clr.LcOpBoolLineItemSet.VerificationResult.eVERIFY_OK && open > 0)
        result = PelvoTor.clr.LcOpBoolLineItemSet.VerificationResult.eVERIFY_TOO_MANY_OPEN;

      // The message resource key is the prefix plus the enum value's name, for example
      // LogicGrid_Verify_eVERIFY_TOO_MANY_OPEN.
      if (report)
        NWMessageBox.Show(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("LogicGrid_Verify_" + result));
      return result;
    }

    /// <summary>
    /// Swapping into or out of the last place first moves the operator so that only the last row
    /// lacks one: a last row moving up gets AND and the row above it loses its operator, while a
    /// row moving to the end loses its operator and the old last row gets AND. Those writes run
    /// before m_updating is set, so they reach the items through OnCellValueChanged.
    /// </summary>
    public void MoveItem(int oldIndex, int newIndex)
    {
      if (oldIndex == newIndex)
        return; // nothing to do


      // check first that the operand types have not been screwed up
      if (oldIndex == m_grid.Rows.Count - 1)  // need to copy the and or data across
      {
        SetOperator(m_grid.Rows[oldIndex], true, PelvoTor.clr.LcOpBoolEval.OpType.eAND);
        SetOperator(m_grid.Rows[oldIndex - 1], false, PelvoTor.clr.LcOpBoolEval.OpType.eAND);
      }
      else if (newIndex == m_grid.Rows.Count - 1)
      {
        SetOperator(m_grid.Rows[oldIndex], false, PelvoTor.clr.LcOpBoolEval.OpType.eAND);
        SetOperator(m_grid.Rows[newIndex], true, PelvoTor.clr.LcOpBoolEval.OpType.eAND);
      }

      m_updating = true;

      // check if I have to copy the empty operator from top to bottom.
      m_grid.Rows.InsertCopy(oldIndex, oldIndex < newIndex ? newIndex + 1 : newIndex);
      // Example with four rows: moving 1 to 3 inserts the copy at 4, then removing row 1 leaves it
      // at 3; moving 3 to 1 inserts at 1, the source shifts to 4, and row 4 is removed.
      if (oldIndex < newIndex)
        m_grid.Rows.RemoveAt(oldIndex);
      else
        m_grid.Rows.RemoveAt(oldIndex + 1);

      // Insert and removal ran under m_updating, so the binding gets a single ItemMoved here
      // instead of deletions and cell changes.
      m_grid.Rows[newIndex].Selected = true;

      m_updating = false;

      // Notify our external bindings that the cell has changed if necessary
      if (DataBinding != null)
      {
        DataBinding.ItemMoved(oldIndex, newIndex);
      }

      if (mItemMoved != null)
      {
        LogicGridArgs cellArgs = new LogicGridArgs(null, oldIndex, newIndex);
        mItemMoved(this, cellArgs);
      }
    }

    public void DeleteItem(int index)
    {
      // Removal raises RowsRemoved, so OnDeleteRow notifies the binding and ItemDeleted just as
      // for a user deletion; an index out of range throws from the row collection.
      m_grid.Rows.RemoveAt(index);
    }

    /// <summary>
    /// Runs for every removal made while m_updating is clear, whether the user, DeleteItem or code
    /// using Rows caused it.
    /// </summary>
    private void OnDeleteRow(object sender, DataGridViewRowsRemovedEventArgs e)
    {
      if (m_updating)
        return; // We are just updating grid to reflect changes
      
      // Notify our external bindings that the cell has changed if necessary
      if (DataBinding != null)
      {
        DataBinding.ItemDeleted(e.RowIndex);

        // if I deleted last row we must make sure the row that is now last does not have an operator on it!
        if (e.RowIndex > 0 && e.RowIndex == m_grid.Rows.Count)  // we have deleted last row
        {
          // Example: deleting row 2 of three leaves two rows, so RowIndex 2 equals the new count
          // and row 1 loses its operator. This write runs with the flag clear and so also passes
          // through OnCellValueChanged; it is done only when a binding is set.
          SetOperator(m_grid.Rows[e.RowIndex - 1], false, PelvoTor.clr.LcOpBoolEval.OpType.eAND);
        }
      }

      if (mItemDeleted != null)
      {
        LogicGridArgs cellArgs = new LogicGridArgs(null, e.RowIndex, -1);
        mItemDeleted(this, cellArgs);
      }
    }

    /// <summary>
    /// Selection changes raised while rows are added, moved or removed in code are dropped here.
    /// </summary>
    private void OnSelectionChanged(object sender, EventArgs e)
    {
      if (!m_updating)
      {
        // notify interested parties
        if (mSelectionChanged != null) {
           mSelectionChanged(this, new EventArgs());
         }
      }
    }

    public void Clear()
    {
      // Rows are removed from the end under m_updating, so neither the binding nor ItemDeleted
      // hear about them; callers that need the binding cleared must do that themselves.
      m_updating = true;

      while (m_grid.Rows.Count != 0)
      {
        m_grid.Rows.RemoveAt(m_grid.Rows.Count - 1);
      }

      m_updating = false;
    }

    /// <summary>
    /// Remembers the selected item and index, rebuilds all rows from ConditionEnumerator, then
    /// selects the same index again.
    /// </summary>
    public void Update()
    {
            ConditionType oldSelectedItem = this.SelectedItem;
            int  currentSelection = this.SelectedIndex;

      Clear();
            if (ConditionEnumerator != null)
            {
                while (ConditionEnumerator.MoveNext())
                {
                    AddItem(ConditionEnumerator.Current);
                }
            }

            if (currentSelection >= 0)
                this.SelectedIndex = currentSelection;
            
            // The check compares object references, so a selection survives only when the very
            // same item object is back at the same index. Example: row 2 held item X before and
            // holds Y after the reload, so the selection is cleared.
            if (SelectedItem != oldSelectedItem || oldSelectedItem == null)
            {
                if (m_grid.RowCount != 0)
                    ClearSelection();
            }

            // This is the case where the entry was in an old not in the new.
            if (oldSelectedItem != null && SelectedItem == null && mSelectionChanged != null)
            {
                // notify interested parties
                mSelectionChanged(this, new EventArgs());
            }
    }

    /// <summary>
    /// Swaps the row's item and rewrites its four cells under m_updating, so those writes do not
    /// come back through OnCellValueChanged; a null item throws once IsNegated is called on it.
    /// </summary>
    public void UpdateItem(int row, ConditionType item)
    {
      if (row < 0 || row >= m_grid.Rows.Count)
      {
        throw new ArgumentOutOfRangeException("row", "The row specified does not exist in the grid");
      }

      m_updating = true;
      DataGridViewRow rowInGrid = m_grid.Rows[row];
      rowInGrid.Tag = item;

      SetNegated(rowInGrid, item.IsNegated());
      SetOpenBracket(rowInGrid, item.HasOpenBracket());
      SetClosedBracket(rowInGrid, item.HasClosedBracket());
      SetOperator(rowInGrid, item.HasOperator(), item.GetOperator());

      // Notify our external bindings that the cell has changed if necessary
      if (DataBinding != null)
      {
        // The binding hears UpdateFrom and ItemUpdated handlers run while m_updating is still set.
        DataBinding.UpdateFrom(item, row);
      }

      if (mItemUpdated != null)
      {
        LogicGridArgs itemArgs = new LogicGridArgs(item, row, -1);
        mItemUpdated(this, itemArgs);
      }

      m_updating = false;
    }

    public void AddItem(ConditionType item)
    {
      m_updating = true;

      // Rows are always appended; the new row's index is what the binding and ItemAdded receive.
      int newRow = m_grid.Rows.Add();
      DataGridViewRow newrow = m_grid.Rows[newRow];
      // Rows cannot be resized, so every row keeps the grid's default height.
      newrow.Resizable = DataGridViewTriState.False;
      newrow.Tag = item;

      SetNegated(newrow, item.IsNegated());
      SetOpenBracket(newrow, item.HasOpenBracket());
      SetClosedBracket(newrow, item.HasClosedBracket());
      SetOperator(newrow, item.HasOperator(), item.GetOperator());

      // Notify our external bindings that the cell has changed if necessary
      if (DataBinding != null)
      {
        DataBinding.UpdateFrom(item, newRow);
      }

      if (mItemAdded != null)
      {
        LogicGridArgs itemArgs = new LogicGridArgs(item, newRow, -1);
        mItemAdded(this, itemArgs);
      }

      m_updating = false;
    }

    /// <summary>
    /// SetNegated, SetOpenBracket and SetClosedBracket map true to item 0 and false to the blank
    /// item 1; the Has* and IsNegated checks below read the same positions back.
    /// </summary>
    private void SetNegated(DataGridViewRow row, bool negated)
    {
      DataGridViewComboBoxCell cell = row.Cells[m_negated_column.Index] as DataGridViewComboBoxCell;
      if (negated)
        cell.Value = cell.Items[0];
      else
        cell.Value = cell.Items[1];
    
    }
    private void SetOpenBracket(DataGridViewRow row, bool openBracket)
    {
      DataGridViewComboBoxCell cell = row.Cells[m_openbracket_column.Index] as DataGridViewComboBoxCell;
      if (openBracket)
        cell.Value = cell.Items[0];
      else
        cell.Value = cell.Items[1];

    }
    private void SetClosedBracket(DataGridViewRow row, bool closeBracket)
    {
      DataGridViewComboBoxCell cell = row.Cells[m_closebracket_column.Index] as DataGridViewComboBoxCell;
      if (closeBracket)
        cell.Value = cell.Items[0];
      else
        cell.Value = cell.Items[1];

    }
    private void SetOperator(DataGridViewRow row, bool hasOperator, PelvoTor.clr.LcOpBoolEval.OpType operand)
    {
      DataGridViewComboBoxCell cell = row.Cells[m_operand_column.Index] as DataGridViewComboBoxCell;
      // A row without an operator gets an empty string; an operator type other than AND or OR
      // leaves the cell as it was.
      if (!hasOperator)
        cell.Value = "";
      else if (operand == PelvoTor.clr.LcOpBoolEval.OpType.eAND)
        cell.Value = cell.Items[0];
      else if (operand == PelvoTor.clr.LcOpBoolEval.OpType.eOR)
        cell.Value = cell.Items[1];
    }

    // ***************************************************
    // Forward mouse events to Layout Bridge
    // ***************************************************

    private void OnMouseEnter(object sender, EventArgs e)
    {
      // Enter, Leave and Hover carry no mouse data, so the arguments get only the modifier and
      // button state from WinformsBridge before going to OnMouseEvent.
      NWMouseArgs args = new NWMouseArgs();
      args.Type = NWMouseArgs.EventType.Enter;
      WinformsBridge.SetEventModifiers(args);
      WinformsBridge.SetEventButtons(args);
      OnMouseEvent(args);
    }


    private void OnMouseLeave(object sender, EventArgs e)
    {
      NWMouseArgs args = new NWMouseArgs();
      args.Type = NWMouseArgs.EventType.Leave;
      WinformsBridge.SetEventModifiers(args);
      WinformsBridge.SetEventButtons(args);
      OnMouseEvent(args);
    }

    private void OnMouseHover(object sender, EventArgs e)
    {
      NWMouseArgs args = new NWMouseArgs();
      args.Type = NWMouseArgs.EventType.Hover;
      WinformsBridge.SetEventModifiers(args);
      WinformsBridge.SetEventButtons(args);
      OnMouseEvent(args);
    }

    private void OnMouseDown(object sender, MouseEventArgs e)
    {
      // The button, move, wheel and click handlers build their arguments from the grid and the
      // WinForms event, set the event type and pass them to OnMouseEvent.
      NWMouseArgs args = WinformsBridge.DefineMouseEvent(m_grid, e);
      args.Type = NWMouseArgs.EventType.ButtonDown;
      OnMouseEvent(args);
    }

    private void OnMouseUp(object sender, MouseEventArgs e)
    {
      NWMouseArgs args = WinformsBridge.DefineMouseEvent(m_grid, e);
      args.Type = NWMouseArgs.EventType.ButtonUp;
      OnMouseEvent(args);
    }

    private void OnMouseMove(object sender, MouseEventArgs e)
    {
      NWMouseArgs args = WinformsBridge.DefineMouseEvent(m_grid, e);
      args.Type = NWMouseArgs.EventType.Move;
      OnMouseEvent(args);
    }

    private void OnMouseWheel(object sender, MouseEventArgs e)
    {
      NWMouseArgs args = WinformsBridge.DefineMouseEvent(m_grid, e);
      args.Type = NWMouseArgs.EventType.Wheel;
      OnMouseEvent(args);
    }
    
    private void OnMouseClick(object sender, MouseEventArgs e)
    {
      NWMouseArgs args = WinformsBridge.DefineMouseEvent(m_grid, e);
      args.Type = NWMouseArgs.EventType.Click;
      OnMouseEvent(args);
    }

    private void OnMouseDoubleClick(object sender, MouseEventArgs e)
    {
      NWMouseArgs args = WinformsBridge.DefineMouseEvent(m_grid, e);
      args.Type = NWMouseArgs.EventType.DblClick;
      OnMouseEvent(args);
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
      NWKeyArgs args = WinformsBridge.DefineKeyEvent(e);
      args.Type = NWKeyArgs.EventType.KeyDown;
      OnKeyEvent(args);
      // A key handler can ask to suppress the key by setting Suppress, which is copied back to the
      // WinForms event so the grid does not act on it.
      if (args.Suppress)
      {
        e.SuppressKeyPress = true;
      }
    }

    private void OnKeyUp(object sender, KeyEventArgs e)
    {
      NWKeyArgs args = WinformsBridge.DefineKeyEvent(e);
      args.Type = NWKeyArgs.EventType.KeyUp;
      OnKeyEvent(args);
      if (args.Suppress)
      {
        e.SuppressKeyPress = true;
      }
    }

    private void OnHelpRequested(object sender, HelpEventArgs args)
    {
      // Calls the composite's own OnHelpRequested overload, which takes the toolkit's
      // HelpRequestArgs built from the mouse position.
      OnHelpRequested(this, new Autodesk.Pelvotor.Gui.Interface.HelpRequestArgs(args.MousePos));
    }
    // *************************************
    // Data Bindings
    // *************************************

    public LogicGrid<ConditionType>.ILogicGridBinding DataBinding
    {
      get { return m_databinding; }
      set
      {
        // A null value throws NullReferenceException and a second assignment throws
        // InvalidOperationException, so a grid has at most one binding for its whole life and it
        // cannot be detached.
        if (value == null)
          throw new NullReferenceException();
        else if (m_databinding != null)
          throw new InvalidOperationException("Cannot change the interface on a grid once added");
        else
        {
          m_databinding = value;
        }
      }
    }

     /// <summary>
     /// Held only for Update; setting it does not reload the rows.
     /// </summary>
     public System.Collections.Generic.IEnumerator<ConditionType>  ConditionEnumerator
    {
        get { return m_enumerator; }
        set
        {
            m_enumerator = value;
        }
    }



    /// <summary>
    /// UpdateFrom follows AddItem and UpdateItem, CellChanged follows a user edit, ItemMoved
    /// follows MoveItem, and ItemDeleted follows any removal made while m_updating is clear; row
    /// indexes are those of the grid at the time of the call.
    /// </summary>
    public interface ILogicGridBinding
    {
      void UpdateFrom(ConditionType item, int row);
      void CellChanged(ConditionType item, int row, int column);
      void ItemMoved(int oldRow, int newRow);
      void ItemDeleted(int row);
    }


    // *************************************
    // Data structs and enums
    // *************************************
    public enum eColumnType
    {
      /// <summary>
      /// Column kinds AddColumn can create.
      /// </summary>
      Text,
      CheckBox
    }

    public class LogicGridArgs : System.EventArgs
    {
      /// <summary>
      /// Value is the column for CellChanged, the new row for ItemMoved, and -1 otherwise; Item is
      /// null for moves and deletions.
      /// </summary>
      public LogicGridArgs(ConditionType item, int row, int value)
      {
        Item = item;
        RowIndex = row;
        Value = value;
      }

      private ConditionType m_lineItem = null;
      public ConditionType Item
      {
        get { return m_lineItem; }
        set { m_lineItem = value; }
      }

      private int m_row = -1;
      public int RowIndex
      {
        get { return m_row; }
        set { m_row = value; }
      }

      private int m_value = -1;
      public int Value
      {
        get { return m_value; }
        set { m_value = value; }
      }
    }

    // *************************************
    // Command Handling
    // This might for nicety be better as a separate class - but I have a feeling its important that it be part
    // of the parent (main Browser docking bar in this case)
    // *************************************
    public Delegate FindExecuteHandler(IBaseCommand command, Type handlerType)
    {
      // Commands are sent by name: a public instance method called Id plus a suffix with the
      // handler type's signature. Renaming a handler silently unbinds it.
      string methodName = command.CommandId + "_OnCmd";
      return this.FindHandler(methodName, handlerType);
    }

    public Delegate FindCanExecuteHandler(IBaseCommand command, Type handlerType)
    {
      // Example: a command with id LogicGrid_OpenBracket is answered by
      // LogicGrid_OpenBracket_OnCmd and enabled through LogicGrid_OpenBracket_OnCmdUI.
      string methodName = command.CommandId + "_OnCmdUI";
      return this.FindHandler(methodName, handlerType);
    }

    public Delegate FindPopupHandler(IPopupMenu command, Type handlerType)
    {
      // Popup menus are bound the same way, through the _OnPopup, _OnPopupClosed and _Init
      // suffixes.
      string methodName = command.CommandId + "_OnPopup";
      return this.FindHandler(methodName, handlerType);
    }

    public Delegate FindPopupClosedHandler(IPopupMenu command, Type handlerType)
    {
      string methodName = command.CommandId + "_OnPopupClosed";
      return this.FindHandler(methodName, handlerType);
    }

    public Delegate FindPopupInitHandler(IPopupMenu command, Type handlerType)
    {
      string methodName = command.CommandId + "_Init";
      return this.FindHandler(methodName, handlerType);
    }

    /// <summary>
    /// Returns null when the runtime type has no public instance method of that name;
    /// CreateDelegate throws when the method's signature does not fit handlerType, and GetMethod
    /// throws on overloaded names, so each handler name must be used once.
    /// </summary>
    private Delegate FindHandler(string methodName, Type handlerType)
    {
      MethodInfo memInfo = this.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
      if (memInfo != null)
      {
        Delegate eventHandler = System.Delegate.CreateDelegate(handlerType, this, memInfo);
        return eventHandler;
      }

      return null;
    }

    // *************************************
    // Context Menus
    // *************************************
    public override void ShowContextMenu(System.Drawing.Point pos)
    {
      // The popup menu is looked up by name on first use and cached in ContextMenu after that.
      if (this.ContextMenu == null)
      {
        this.ContextMenu = CommandManager.FindMenu("LogicGrid_PopupMenu");
      }
      base.ShowContextMenu(pos);
    }

    public void LogicGrid_OpenBracket_OnCmd(ToggleCommand cmd)
    {
      // The close bracket is cleared before the open bracket is set, so this command leaves a row
      // with one bracket only. Both writes run with m_updating clear and so go through
      // OnCellValueChanged to the item, the binding and CellChanged.
      SetClosedBracket(m_grid.SelectedRows[0], false);
      SetOpenBracket(m_grid.SelectedRows[0], true);

      // RefreshEdit reloads the cell being edited with the value just written, so an open editor
      // does not keep showing the old choice.
      m_grid.RefreshEdit();    
    }

    public void LogicGrid_OpenBracket_OnCmdUI(ToggleCommand cmd)
    {
      // Enabled only with a selected row; On shows whether that row has an open bracket.
      cmd.Enabled = this.m_grid.Rows.Count > 0 && this.m_grid.SelectedRows.Count > 0;
      cmd.On = cmd.Enabled && HasOpenBracket(m_grid.SelectedRows[0]);
    }

    private bool HasOpenBracket(DataGridViewRow row)
    {
      DataGridViewComboBoxCell cell = row.Cells[m_openbracket_column.Index] as DataGridViewComboBoxCell;
      // Compares object references with item 0, which matches values written by SetOpenBracket;
      // the other Has* checks and IsNegated work the same way.
      return cell.Value == cell.Items[0] ? true : false;
    }
    
    public void LogicGrid_CloseBracket_OnCmd(ToggleCommand cmd)
    {
      // The mirror of the open bracket command: the open bracket is cleared before the close
      // bracket is set.
      SetOpenBracket(m_grid.SelectedRows[0], false);
      SetClosedBracket(m_grid.SelectedRows[0], true);

      m_grid.RefreshEdit();

    }
    public void LogicGrid_CloseBracket_OnCmdUI(ToggleCommand cmd)
    {
      cmd.Enabled = this.m_grid.Rows.Count > 0 && this.m_grid.SelectedRows.Count > 0;
      cmd.On = cmd.Enabled && HasCloseBracket(m_grid.SelectedRows[0]);
    }

    private bool HasCloseBracket(DataGridViewRow row)
    {
      DataGridViewComboBoxCell cell = row.Cells[m_closebracket_column.Index] as DataGridViewComboBoxCell;
      return cell.Value == cell.Items[0] ? true : false;
    }



    public void LogicGrid_NoBracket_OnCmd(ToggleCommand cmd)
    {
      // Clears both brackets; like the other commands, the writes reach the item through
      // OnCellValueChanged.
      SetOpenBracket(m_grid.SelectedRows[0], false);
      SetClosedBracket(m_grid.SelectedRows[0], false);

      m_grid.RefreshEdit();
      
    }
    public void LogicGrid_NoBracket_OnCmdUI(ToggleCommand cmd)
    {
      cmd.Enabled = this.m_grid.Rows.Count > 0 && this.m_grid.SelectedRows.Count > 0;
    }

    public void LogicGrid_LogicalAND_OnCmd(ToggleCommand cmd)
    {
      // Sets AND on the selected row; the UI handler keeps this off for the last row.
      SetOperator(m_grid.SelectedRows[0], true, PelvoTor.clr.LcOpBoolEval.OpType.eAND);

      m_grid.RefreshEdit();
    }

    public void LogicGrid_LogicalAND_OnCmdUI(ToggleCommand cmd)
    {
      // Enabled only for rows before the last, matching the rule VerifyLogic checks: every row but
      // the last has an operator.
      cmd.Enabled = this.m_grid.Rows.Count > 0 && this.m_grid.SelectedRows.Count > 0 && this.m_grid.SelectedRows[0].Index < this.m_grid.Rows.Count - 1;
      cmd.On = cmd.Enabled && HasAndOperator(m_grid.SelectedRows[0]);
    }

    private bool HasAndOperator(DataGridViewRow row)
    {
      DataGridViewComboBoxCell cell = row.Cells[m_operand_column.Index] as DataGridViewComboBoxCell;
      return cell.Value == cell.Items[0] ? true : false;
    }

    public void LogicGrid_LogicalOR_OnCmd(ToggleCommand cmd)
    {
      SetOperator(m_grid.SelectedRows[0], true, PelvoTor.clr.LcOpBoolEval.OpType.eOR);

      m_grid.RefreshEdit();
    }

    public void LogicGrid_LogicalOR_OnCmdUI(ToggleCommand cmd)
    {
      cmd.Enabled = this.m_grid.Rows.Count > 0 && this.m_grid.SelectedRows.Count > 0 && this.m_grid.SelectedRows[0].Index < this.m_grid.Rows.Count - 1;
      cmd.On = cmd.Enabled && HasOrOperator(m_grid.SelectedRows[0]);
    }

    private bool HasOrOperator(DataGridViewRow row)
    {
      DataGridViewComboBoxCell cell = row.Cells[m_operand_column.Index] as DataGridViewComboBoxCell;
      // OR is recognised by item 1 of the operand column.
      return cell.Value == cell.Items[1] ? true : false;
    }


    public void LogicGrid_LogicalNOT_OnCmd(ToggleCommand cmd)
    {
      // Toggles negation by writing the opposite of what the cell holds now.
      SetNegated(m_grid.SelectedRows[0], !IsNegated(m_grid.SelectedRows[0]));

      m_grid.RefreshEdit();
    }

    public void LogicGrid_LogicalNOT_OnCmdUI(ToggleCommand cmd)
    {
      // The command is hidden along with the negated column, so AllowNegation set to false removes
      // it from the menu too.
      cmd.Visible = this.m_negated_column.Visible;
      cmd.Enabled = this.m_grid.Rows.Count > 0 && this.m_grid.SelectedRows.Count > 0;
      cmd.On = cmd.Enabled && IsNegated(m_grid.SelectedRows[0]);
    }

    private bool IsNegated(DataGridViewRow row)
    {
      DataGridViewComboBoxCell cell = row.Cells[m_negated_column.Index] as DataGridViewComboBoxCell;
      return cell.Value == cell.Items[0] ? true : false;
    }

    public void LogicGrid_NoOperator_OnCmd(ToggleCommand cmd)
    {
      // Writes the empty operator; the UI handler enables this only for the last row, the one row
      // that must have none.
      SetOperator(m_grid.SelectedRows[0], false, PelvoTor.clr.LcOpBoolEval.OpType.eAND);

      m_grid.RefreshEdit();
    }

    public void LogicGrid_NoOperator_OnCmdUI(ToggleCommand cmd)
    {
      // Enabled only when the selected row is the last one.
      cmd.Enabled = this.m_grid.Rows.Count > 0 && this.m_grid.SelectedRows.Count > 0 && this.m_grid.SelectedRows[0].Index == this.m_grid.Rows.Count - 1;
    }

    public void LogicGrid_TestLogic_OnCmd(ToggleCommand cmd)
    {
      // Runs the check and shows its result to the user; the returned value is not used here.
      VerifyLogic(true);
    }

    public void LogicGrid_TestLogic_OnCmdUI(ToggleCommand cmd)
    {
      // Enabled only when the grid holds rows, so this command never reports eVERIFY_EMPTY.
      cmd.Enabled = this.m_grid.Rows.Count > 0;
    }
  }
}
