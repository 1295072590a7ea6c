using System;
using System.Collections.Generic;
using Janus.Windows.GridEX;
using System.Drawing;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.ToolkitWrappers
{

  /// <summary>
  /// Wrapper of the Janus GridEX for use in Application.NET dialogs. This way templated dialogs can use it.
  ///
  /// Additional Features:
  ///
  /// 1) Optional copy-down functionality from a selection
  /// 2) 'Multi Edit'
  ///     Editing a single grid cell will also apply the same value to the same grid cells (on the same column)
  ///     of all the selected grid rows.
  /// </summary>
  public class NWGridEX : GridEX, IContextMenu, PelvoTor.Gui.Layout.ISerialiseLayout
  {
    /// <summary>
    /// Rows selected when multi-edit began; each of them has the hidden MultiEdit cell set to true.
    /// </summary>
    private List<GridEXRow> currentSelection = new List<GridEXRow>();

    public NWGridEX()
    {
      EditingCell += OnBeginEditCell;
      CellValueChanged += OnCellValueChanged;
      CellEditCanceled += OnCancelEditCell;
      SelectionChanged += OnSelectionChanged;
    }

    private void OnSelectionChanged(object sender, EventArgs e)
    {
      // While a multi-edit is running, selection changes caused by the edit itself are ignored.
      if (multiEdit)
      { return; }

      if (MultipleEditEnabled && GetRow() != null)
      {
        // Rebuilds only when the active row moves, so editing within the same row keeps the saved
        // selection.
        if (currentRow == null || GetRow().Position != currentRow.Position)
        {
          UpdateCurrentSelection();
        }
      }
    }

    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
    {
      base.OnMouseUp(e);

      if (e.Button == System.Windows.Forms.MouseButtons.Right)
      {
        Point screenPos = PointToScreen(e.Location);
        ShowContextMenu(screenPos);
      }
    }


    private void UpdateCurrentSelection()
    {
      GridEXRow tmpRow;
      foreach (GridEXRow row in currentSelection)
      {
        // Rows are fetched again by position, because the saved GridEXRow objects may no longer be
        // current.
        tmpRow = GetRow(row.Position);
        tmpRow.BeginEdit();
        tmpRow.Cells[multipleEditColumn].Value = false;
        tmpRow.EndEdit();

        tmpRow = GetRow(row.Position);
        tmpRow.Format();
      }

      currentSelection.Clear();

      foreach (GridEXSelectedItem item in SelectedItems)
      {
        GridEXRow aRow = item.GetRow();
        currentSelection.Add(aRow);
        if (MultipleEditEnabled)
        {
          aRow.BeginEdit();
          // Sets the hidden flag so the format condition keeps these rows looking selected while
          // editing clears the real selection.
          aRow.Cells[multipleEditColumn].Value = true;
          aRow.EndEdit();
        }
      }

      currentRow = GetRow();
    }

    #region Multi Edit
    // This code handles the 'Multi Editing' feature, that mimicks the gridview editing features in other applications (like Excel).

    private bool multiEditEnabled = false;
    public bool MultipleEditEnabled
    {
      get
      {
        // The hidden column and its format condition are made lazily on the first read after
        // enabling, and only once RootTable exists.
        if (multiEditEnabled && RootTable != null && multipleEditColumn == null)
        {
          multipleEditColumn = new GridEXColumn();
          multipleEditColumn.Key = "MultiEdit";
          multipleEditColumn.Caption = "MultiEdit";
          multipleEditColumn.EditType = EditType.CheckBox;
          multipleEditColumn.ColumnType = ColumnType.CheckBox;
          multipleEditColumn.CheckBoxTriState = false;
          multipleEditColumn.CheckBoxTrueValue = true;
          multipleEditColumn.CheckBoxFalseValue = false;
          multipleEditColumn.CheckBoxNullValue = false;
          multipleEditColumn.DefaultValue = false;
          // The column is bound, so the data source must have a MultiEdit field that can hold the
          // flag.
          multipleEditColumn.BoundMode = ColumnBoundMode.Bound;
          multipleEditColumn.Visible = false;

          RootTable.Columns.Add(multipleEditColumn);

          mimicSelection = new GridEXFormatCondition(multipleEditColumn, ConditionOperator.Equal, true);
          // Copies the selected colours, so flagged rows look selected.
          mimicSelection.FormatStyle.ForeColor = SelectedFormatStyle.ForeColor;
          mimicSelection.FormatStyle.BackColor = SelectedFormatStyle.BackColor;

          RootTable.FormatConditions.Add(mimicSelection);
        }

        return multiEditEnabled;
      }

      set
      {
        multiEditEnabled = value;
      }
    }

    /// <summary>
    /// Initiate multi-editing when one begins to edit a cell.
    /// </summary>
    private void OnBeginEditCell(object sender, EditingCellEventArgs e)
    {
      if (currentRow == null)
      {
        UpdateCurrentSelection();
      }

      GridEXRow activeRow = GetRow();
      // Only edits in the row that was active when the selection was saved start a multi-edit.
      if (activeRow.Position != currentRow.Position)
      {
        return;
      }

      // A multi-edit needs at least two saved rows.
      if (currentSelection.Count > 1 && MultipleEditEnabled && !multiEdit)
      {
        BeginMultipleEdit();
      }
    }

    /// <summary>
    /// End multi-editing if it's in progress.
    /// </summary>
    private void OnCancelEditCell(object sender, ColumnActionEventArgs e)
    {
      if (multiEdit)
      {
        EndMultipleEdit();
      }
    }

    /// <summary>
    /// Stop multi-editing and apply the values to all the selected cells.
    /// </summary>
    private void OnCellValueChanged(object sender, ColumnActionEventArgs e)
    {
      GridEXRow activeRow = GetRow();
      if (activeRow.Position != currentRow.Position)
      {
        return;
      }

      if (multiEdit)
      {
        // Commits the active row first, so the value copied from currentRow is the edited one.
        UpdateData();
        GridEXColumn column = e.Column;
        foreach (GridEXRow row in currentSelection)
        {
          // The edited row is skipped because it already holds the value.
          if (row.Position != currentRow.Position)
          {
            GridEXRow newRow = GetRow(row.Position);
            newRow.BeginEdit();
            newRow.Cells[column].Value = currentRow.Cells[column].Value;
            newRow.EndEdit();
          }
        }
        EndMultipleEdit();
      }
    }

    /// <summary>
    /// Start multi-editing the cells.
    /// </summary>
    protected void BeginMultipleEdit()
    {
      multiEdit = true;
    }

    /// <summary>
    /// Setup the contents and mimic the selecion the cells which where selected before.
    /// This needs to happen after the operation has been cancelled or finished.
    /// </summary>
    protected void EndMultipleEdit()
    {
      // Restores the active row and the selection, which editing cleared, then clears the flags
      // and rebuilds currentSelection.
      this.Row = currentRow.Position;
      foreach (GridEXRow row in currentSelection)
      {
        row.BeginEdit();
        row.Cells[multipleEditColumn].Value = false;
        row.EndEdit();

        base.SelectedItems.Add(row.Position);
      }
      UpdateCurrentSelection();

      // Cleared last, so the SelectionChanged events raised above are ignored.
      multiEdit = false;
    }

    private GridEXRow currentRow;
    private GridEXFormatCondition mimicSelection;
    private GridEXColumn multipleEditColumn;
    private bool multiEdit;

    #endregion

    #region IContextMenu Members

    private PelvoTor.Gui.Interface.IMenu contextMenu;
    public IMenu ContextMenu
    {
      get
      {
        return contextMenu;
      }
      set
      {
        contextMenu = value;
      }
    }

    public void ShowContextMenu(Point pos)
    {
      if (ContextMenu != null)
      {
        ContextMenu.Show(pos);
      }
    }

    /// <summary>
    /// Copy the current value to all the currently selected rows.
    /// </summary>
    public void CopyDown()
    {
      GridEXColumn column = CurrentColumn;
      List<GridEXRow> copyRows = new List<GridEXRow>();
      foreach (GridEXSelectedItem item in SelectedItems)
      {
        // Collects the selected rows in a local list, so the saved multi-edit selection is left
        // untouched.
        copyRows.Add(item.GetRow());
      }
      if (copyRows.Count > 1)
      {
        // The first collected row is the source value; every later row is overwritten in the
        // current column.
        GridEXRow topRow = copyRows[0];
        object value0 = topRow.Cells[column].Value;

        for (int i = 1; i < (int)copyRows.Count; ++i)
        {
          GridEXRow row = copyRows[i];
          row.BeginEdit();
          row.Cells[column].Value = value0;
          row.EndEdit();
        }
      }
    }

    public void SetLayout(PelvoTor.Gui.Layout.NWDialogControlLayout layout)
    {
      PelvoTor.Gui.Layout.DialogColumnControlLayout controlLayout = layout as PelvoTor.Gui.Layout.DialogColumnControlLayout;
      if (controlLayout == null)
      {
        return;
      }

      if (Tables.Count == 0)
      { return; }

      GridEXTable table = Tables[0];
      foreach (PelvoTor.Gui.Layout.DialogColumn column in controlLayout.Columns)
      {
        // Saved columns beyond the current column count are skipped; only the first table is
        // restored.
        if (column.Index < table.Columns.Count)
        {
          table.Columns[column.Index].Width = column.Width;
        }
      }
    }

    public PelvoTor.Gui.Layout.NWDialogControlLayout GetLayout()
    {
      if (String.IsNullOrEmpty(Name))
      {
        return null;
      }

      if (Tables.Count == 0)
      { return null; }

      GridEXTable table = Tables[0];

      PelvoTor.Gui.Layout.DialogColumnControlLayout layout = new PelvoTor.Gui.Layout.DialogColumnControlLayout();

      layout.LayoutId = Name;

      foreach (GridEXColumn column in table.Columns)
      {
        // Widths are saved by column index, so restoring assumes the same column order.
        layout.AddColumn(column.Index, column.Width);
      }

      return layout;
    }
    #endregion
  }
}
