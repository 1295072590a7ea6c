/*
 * Keeps a Syncfusion GridDataControl's cell selection and a bound GridTreeSelectionCollection in
 * step, in both directions. When the grid model raises SelectionChanged, the selected ranges
 * become one record per row, and those records are written into the collection while its edit lock
 * is held. When the collection raises GridTreeSelectionChanged, its added and removed items are
 * merged with the grid's current rows into the control's SelectedItems. That path then scrolls the
 * grid and pushes a SelectedCellsInfo to an attached property. A shared reentry flag, set by
 * BlockSelectionOperation, stops each direction from reacting to changes the other is making.
 * Until InitializeListeningCollection supplies a collection, the grid-to-collection path does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Syncfusion.Windows.Controls.Cells;
using Syncfusion.Windows.Controls.Grid;
using Syncfusion.Windows.Controls.Scroll;
using Syncfusion.Windows.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
  public class GridDataSelectionManager
  {
    /// <summary>
    /// The grid whose model is subscribed in the constructor and whose SelectedItems
    /// OnGridSelectionChanged rewrites; the static helpers and ForceRefreshSelectedRows take a
    /// control as a parameter instead.
    /// </summary>
    private GridDataControl m_control;
    /// <summary>
    /// Holds the disposable from PerformEdit while RefreshSelectedRows rebuilds the collection; it
    /// is null when no edit is open.
    /// </summary>
    private IDisposable m_selection_editing_lock;
    /// <summary>
    /// True while a BlockSelectionOperation is alive; both handlers and ForceRefreshSelectedRows
    /// return early while it is set, so neither side reacts to changes the other is making.
    /// </summary>
    private bool m_reentry_block;

    public GridDataSelectionManager(GridDataControl control)
    {
      m_control = control;
      m_control.Model.SelectionChanged += OnModelSelectionChanged;
    }

    /// <summary>
    /// The old collection is unsubscribed before the swap, so it no longer drives the grid; passing
    /// null detaches the manager and turns the grid-to-collection path into a no-op.
    /// </summary>
    public void InitializeListeningCollection(GridTreeSelectionCollection collection)
    {
      // Dispose of previously linked collection
      if (BoundSelectionCollection != null)
        BoundSelectionCollection.GridTreeSelectionChanged -=
          OnGridSelectionChanged;

      // Set the collection selection to be the supplied collection
      BoundSelectionCollection = collection;

      // If we're binding to a new collection then start listening to it
      if (collection != null)
        BoundSelectionCollection.GridTreeSelectionChanged +=
          OnGridSelectionChanged;
    }

    void BeginSelectionEdit()
    {
      // Disposes any edit still open before starting a new one, so at most one lock is held.
      if (m_selection_editing_lock != null)
        m_selection_editing_lock.Dispose();

      // Needs a bound collection; it is reached only through RefreshSelectedRows, whose callers
      // return early when BoundSelectionCollection is null.
      m_selection_editing_lock = BoundSelectionCollection.PerformEdit();
    }

    internal void EndSelectionEdit()
    {
      if (m_selection_editing_lock != null)
      {
        m_selection_editing_lock.Dispose();
        m_selection_editing_lock = null;
      }
    }

    public GridTreeSelectionCollection BoundSelectionCollection { get; private set; }

    /// <summary>
    /// Runs the same refresh as a grid selection change, but on a caller-supplied control; it does
    /// nothing while unbound or inside a blocked operation.
    /// </summary>
    public void ForceRefreshSelectedRows(GridDataControl control)
    {
      if (BoundSelectionCollection == null || m_reentry_block)
        return;

      RefreshSelectedRows(control);
    }

    private void OnModelSelectionChanged(object sender,
      GridSelectionChangedEventArgs e)
    {
      if (BoundSelectionCollection == null || m_reentry_block)
        return;

      // The cast requires the sender to be a GridDataTableModel; the parent control may not be
      // found, and RefreshSelectedRows returns on null.
      var model = (GridDataTableModel) sender;
      var control = model.Grid.FindParentElementOfType<GridDataControl>();
      RefreshSelectedRows(control);
    }

    private void RefreshSelectedRows(GridDataControl control)
    {
      if (control == null)
        return;

      // Opt-in per control: the collection is updated only for controls whose attached
      // AffectSelectedDataCells flag is set.
      bool affectSelectedRows = GridDataControlAttachedProperty
        .GetAffectSelectedDataCells(control);
      if (!affectSelectedRows)
        return;

      // Check if rows exist
      if (control.Model.RowCount > 1)
      {
        // Blocks reentry and holds the collection's edit lock across the Clear and all the Adds
        // below.
        using (BeginBlockSelectionOperation(true))
        {
          // The collection is rebuilt from scratch rather than diffed, so an empty grid selection
          // leaves it empty.
          BoundSelectionCollection.Clear();
          var selectedRecords = GetRecordsFromSelectedRanges(control);
          foreach (var record in selectedRecords)
          {
            BoundSelectionCollection.Add(record);
          }
        }
      }
    }

    /// <summary>
    /// Collapses cell indexes to one record per grid row, in first-seen order: cells (3,0), (3,1)
    /// and (5,0) give the records for rows 3 and 5. A row is marked visited only once it yields a
    /// non-null record.
    /// </summary>
    public static List<object> GetRecordsFromSelectedRanges(GridDataControl control)
    {
      var visitedIndexes = new HashSet<int>();
      var selectedRecords = new List<object>();

      var cellIndexes = GetCellIndexFromSelectedRanges(control);

      foreach (RowColumnIndex cellIndex in cellIndexes)
      {
        if (!visitedIndexes.Contains(cellIndex.RowIndex))
        {
          var record = GetRecordFromRowIndex(cellIndex.RowIndex, cellIndex.ColumnIndex,
            control);
          if (record != null)
          {
            visitedIndexes.Add(cellIndex.RowIndex);
            selectedRecords.Add(record);
          }
        }
      }

      return selectedRecords;
    }

    /// <summary>
    /// Lists every cell of every selected range, with each range first expanded within the grid's
    /// row and column counts. Row 0 is left out, per the header comment below. A range over rows
    /// 2–3 and columns 0–1 adds four entries. Overlapping ranges add the same cell twice, and
    /// callers dedupe.
    /// </summary>
    public static List<RowColumnIndex> GetCellIndexFromSelectedRanges(
      GridDataControl control)
    {
      List<RowColumnIndex> rowColIndex = new List<RowColumnIndex>();
      foreach (GridRangeInfo selectedRange in control.Model.SelectedRanges)
      {
        GridRangeInfo newRange = selectedRange.ExpandRange(1, 0, control.Model.RowCount,
          control.Model.ColumnCount);

        int row;
        int column;
        // Empty ranges are skipped; GetFirstCell seeds row and column, and GetNextCell then
        // advances them in place.
        if (newRange.Width >= 1 && newRange.Height >= 1 &&
            newRange.GetFirstCell(out row, out column))
        {
          // Skip the header row
          if (row > 0)
          {
            var index = new RowColumnIndex(row, column);
            rowColIndex.Add(index);
          }

          while (newRange.GetNextCell(ref row, ref column))
          {
            if (row > 0)
            {
              var index = new RowColumnIndex(row, column);
              rowColIndex.Add(index);
            }
          }
        }
      }

      return rowColIndex;
    }

    /// <summary>
    /// Records only the column of each hidden range's first cell, so a range covering several
    /// columns adds one index; Contains keeps the list free of duplicates.
    /// </summary>
    public static List<int> GetHiddenColumnIndexFromControl(GridDataControl control)
    {
      List<int> hiddenCols = new List<int>();

      if (control.Model.HiddenColRanges != null &&
          control.Model.HiddenColRanges.Count > 0)
      {
        foreach (GridRangeInfo hiddenColRange in control.Model.HiddenColRanges)
        {
          GridRangeInfo newRange = hiddenColRange.ExpandRange(1, 0, control.Model.RowCount,
            control.Model.ColumnCount);

          int row;
          int column;
          if (newRange.Width >= 1 && newRange.Height >= 1 &&
              newRange.GetFirstCell(out row, out column))
          {
            if (!hiddenCols.Contains(column))
              hiddenCols.Add(column);
          }
        }
      }

      return hiddenCols;
    }

    /// <summary>
    /// Rows at or past RowCount give null; any other row index is mapped by the helper to a
    /// position in the view's Records.
    /// </summary>
    public static object GetRecordFromRowIndex(int rowIndex, int columnIndex,
      GridDataControl control)
    {
      if (rowIndex >= control.Model.RowCount)
        return null;

      int position =
        GridDataTableModelHelper.ResolveIndexToRecordPosition(control.Model, rowIndex);
      object record = control.Model.View.Records[position].Data;

      return record;
    }

    /// <summary>
    /// The inverse lookup scans the view's records for a DataRowView wrapping this exact DataRow,
    /// compared by reference. It gives -1 when no record matches; otherwise the record position is
    /// mapped back to a grid row index.
    /// </summary>
    public static int GetRowIndexFromDataRow(GridDataControl dataControl, DataRow row)
    {
      var recordIndex = -1;

      for (int i = 0; i < dataControl.Model.View.Records.Count; i++)
      {
        var record = dataControl.Model.View.Records[i];
        var dataRowView = record.Data as DataRowView;
        if (dataRowView != null && dataRowView.Row == row)
        {
          recordIndex = i;
          break;
        }
      }

      var rowIndex = -1;
      if (recordIndex >= 0)
        rowIndex = GridDataTableModelHelper.ResolvePositionToIndex(dataControl.Model,
          recordIndex);

      return rowIndex;
    }

    /// <summary>
    /// Gives null when the cell has no data-table identity or its record is not a DataRowView.
    /// </summary>
    public static DataRow GetDataRowFromCell(GridDataControl dataControl, int rowIndex,
      int columnIndex)
    {
      var info = dataControl.Model[rowIndex, columnIndex].CellIdentity as
        GridDataTableStyleInfoIdentity;

      if (info == null)
        return null;

      var rowView = info.Record as DataRowView;
      if (rowView == null)
        return null;

      return rowView.Row;
    }

    private void OnGridSelectionChanged(object sender,
      GridTreeSelectionChangedEventArgs args)
    {
      if (m_reentry_block)
        return;

      var selectedRows = new HashSet<DataRowView>();

      using (BeginBlockSelectionOperation(false))
      {
        var currentCell = m_control.Model.Grid.CurrentCell;
        // Any active current cell is deactivated before SelectedItems is rewritten.
        currentCell?.Deactivate();

        // Start from the rows currently selected in the grid
        var currentRecords = GetRecordsFromSelectedRanges(m_control);
        foreach (object record in currentRecords)
          selectedRows.Add(record as DataRowView);

        // SelectedItems is cleared here and refilled from the merged set after the removals and
        // additions.
        m_control.SelectedItems.Clear();

        // Drop the rows that were removed from the selection
        foreach (object removedItem in args.RemovedItems)
        {
          // Removals are matched on the underlying DataRow, not on the view object, since distinct
          // DataRowView instances can wrap one row. Breaking after the first match also stops the
          // loop from enumerating the set it just modified.
          var removedView = removedItem as DataRowView;
          foreach (DataRowView selectedView in selectedRows)
          {
            if (removedView.Row == selectedView.Row)
            {
              selectedRows.Remove(selectedView);
              break;
            }
          }
        }

        // Add the rows that were added to the selection
        foreach (object addedItem in args.AddedItems)
        {
          // Additions, unlike removals, rely on the set's own equality for DataRowView objects.
          if (!selectedRows.Contains(addedItem as DataRowView))
            selectedRows.Add(addedItem as DataRowView);
        }

        object lastSelectedRecord = null;

        // A HashSet has no defined order, so lastSelectedRecord is whichever view enumerates last,
        // not the most recently added one.
        foreach (DataRowView dataView in selectedRows)
        {
          m_control.SelectedItems.Add(dataView);
          lastSelectedRecord = dataView;
        }

        if (lastSelectedRecord != null)
          ScrollToLastSelectedRow(lastSelectedRecord);
      }
      
      // Computed after the block closes, from the grid's ranges as they now stand.
      SelectedCellsInfo selectedCellsInfo =
        GetSelectedCellsInfo(m_control);
      GridDataControlAttachedProperty.SetSelectedCells(m_control, selectedCellsInfo);
    }

    /// <summary>
    /// Evaluate an expression and return its result
    /// </summary>
    /// <param name="test">An expression to test</param>
    /// <returns>True if the expression passed, false otherwise</returns>
    static bool AssertTrue(Func<bool> test)
    {
      var test_result = test();
      return test_result;
    }

    /// <summary>
    /// Builds one CellInfo per selected cell. Rows past RowCount and columns outside the dynamic
    /// column list are skipped. Grid column i is named by cols[i].ColumnName, and each row's
    /// DataRow is resolved only once and cached in visitedCandidateRows.
    /// </summary>
    public static SelectedCellsInfo GetSelectedCellsInfo(GridDataControl control)
    {
      var result = new SelectedCellsInfo();
      var selectedCellInfo = new HashSet<CellInfo>();

      var rowColumnIndexes = GetCellIndexFromSelectedRanges(control);

      // Get the excluded columns
      result.HiddenColumnIndexes = GetHiddenColumnIndexFromControl(control);

      var visitedCandidateRows = new Dictionary<int, DataRow>();
      List<DisplayColumnInfo> cols = GridDataControlAttachedProperty.GetDynamicColumns(
        control);

      foreach (var cellIndex in rowColumnIndexes)
      {
        if (cellIndex.RowIndex >= control.Model.RowCount)
          continue;
        if (cellIndex.ColumnIndex < 0 || cellIndex.ColumnIndex >= cols.Count)
          continue;

        if (!visitedCandidateRows.ContainsKey(cellIndex.RowIndex))
        {
          var position =
            GridDataTableModelHelper.ResolveIndexToRecordPosition(control.Model,
              cellIndex.RowIndex);

          var record = control.Model.View.Records[position].Data;

          // Assumes every record is a DataRowView; any other type makes the .Row access throw.
          visitedCandidateRows[cellIndex.RowIndex] =
            (record as DataRowView).Row;
        }

        CellInfo cell =
          new CellInfo(visitedCandidateRows[cellIndex.RowIndex],
            cols[cellIndex.ColumnIndex].ColumnName);
        cell.VisibleRowIndex = cellIndex.RowIndex;
        cell.VisibleColumnIndex = cellIndex.ColumnIndex;
        if (cell != null)
          selectedCellInfo.Add(cell);
      }

      List<CellInfo> current_selected_cells;
      // The list is filled inside the edit scope PrepareEditSelectedCells returns, and that scope
      // is disposed before the result is returned.
      using (var edit = result.PrepareEditSelectedCells(
        out current_selected_cells))
      {
        current_selected_cells.AddRange(selectedCellInfo);
      }

      return result;
    }

    /// <summary>
    /// Like GetDataRowFromCell, but it also needs the cell's column, and it takes the name from
    /// that column's MappingName rather than from the dynamic column list.
    /// </summary>
    private static CellInfo GetSingleCellInfo(int rowIndex, int columnIndex,
      GridDataControl control)
    {
      if (rowIndex >= control.Model.RowCount)
        return null;

      var info = control.Model[rowIndex, columnIndex].CellIdentity as
        GridDataTableStyleInfoIdentity;

      if (info == null)
        return null;

      var rowView = info.Record as DataRowView;
      if (rowView == null)
        return null;

      var row = rowView.Row;
      if (row == null)
        return null;

      if (info.Column == null)
        return null;

      CellInfo cell = new CellInfo(row, info.Column.MappingName);
      cell.VisibleColumnIndex = columnIndex;
      cell.VisibleRowIndex = rowIndex;
      return cell;
    }

    /// <summary>
    /// Starts at the grid row of obj and raises it to the largest selected row index. For example,
    /// obj on row 4 with a selection reaching row 9 scrolls to row 9.
    /// </summary>
    private void ScrollToLastSelectedRow(object obj)
    {
      int position = m_control.Model.View.Records.IndexOfRecord(obj);
      int rowIndex =
        GridDataTableModelHelper.ResolvePositionToIndex(m_control.Model, position);

      var cellIndices = GetCellIndexFromSelectedRanges(m_control);
      foreach (RowColumnIndex cellIndex in cellIndices)
      {
        if (rowIndex < cellIndex.RowIndex)
          rowIndex = cellIndex.RowIndex;
      }

      // When the grid has no ScrollRows, scrolling is skipped.
      if (m_control.Model.Grid.ScrollRows != null)
        m_control.Model.Grid.ScrollRows.ScrollInView(rowIndex);
    }

    /// <summary>
    /// Returns a scope meant for a using block; disposing it restores the reentry flag and, if
    /// requested, ends the edit lock.
    /// </summary>
    internal IDisposable BeginBlockSelectionOperation(bool doEditLock)
    {
      return new BlockSelectionOperation(this, doEditLock);
    }

    class BlockSelectionOperation : IDisposable
    {
      GridDataSelectionManager gridDataSelectionManager;
      bool blockValue;
      bool doEditLock;
      public BlockSelectionOperation(
        GridDataSelectionManager gridDataSelectionManager, bool doEditLock)
      {
        this.gridDataSelectionManager = gridDataSelectionManager;
        // The previous flag value is saved and restored on Dispose, so nested scopes don't clear
        // it early. An outer scope saves false and an inner scope saves true; when the inner one
        // ends, the flag stays true.
        this.blockValue = gridDataSelectionManager.m_reentry_block;
        this.gridDataSelectionManager.m_reentry_block = true;
        this.doEditLock = doEditLock;
        if (doEditLock)
          this.gridDataSelectionManager.BeginSelectionEdit();
      }

      public void Dispose()
      {
        // The collection's edit lock is released before the reentry flag is restored.
        if (doEditLock)
          gridDataSelectionManager.EndSelectionEdit();
        gridDataSelectionManager.m_reentry_block = blockValue;
      }
    }
  }
}
