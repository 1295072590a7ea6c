/*
 * Sizes the selection inspector's Syncfusion grid columns by measuring their content. With no
 * view, the current width is kept. Scroll column 2 is measured from one sample ModelItemVM.
 * Template columns are measured on the rows that fit in the grid's height. Text columns find the
 * longest string bound through Properties[n] and measure that string once. Every result is rounded
 * to a whole number.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.Data.Extensions;
using System.Windows.Media;
using Syncfusion.UI.Xaml.ScrollAxis;
using System.Text.RegularExpressions;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionInspector
{
  using ModelItemVM = Autodesk.Pelvotor.SelectionInspector.VM.ModelItemVM;
  public class ColumnSizerExt : GridColumnSizer
  {
    public ColumnSizerExt(SfDataGrid grid)
      : base(grid)
    {
      base.FontFamily = grid.FontFamily;
      base.FontSize = grid.FontSize;
      // The pattern captures the index from a mapping name such as "Properties[3]", which gives 3.
      // It is anchored only at the start.
      m_prop_parser = new Regex(@"^Properties\[([0-9]+)\]");
    }

    protected override double CalculateCellWidth(GridColumn column, bool setWidth = true)
    {
      if (base.DataGrid.View == null)
        return column.ActualWidth;

      return this.GetCellWidth(column);
    }

    private double GetCellWidth(GridColumn column)
    {
      double maxWidth = 0;
      int columnIndex = base.DataGrid.Columns.IndexOf(column);
      // The column is converted to its scroll column index, which is the index used for
      // ColumnWidths and for the check against 2.
      int index = GridIndexResolver.ResolveToScrollColumnIndex(base.DataGrid, columnIndex);
      double width = this.DataGrid.GetVisualContainer().ColumnWidths[index];
      double height = this.DataGrid.GetVisualContainer().RowHeights.DefaultLineSize;
      Size sampleSize = new Size(width, height);
      if (index == 2) // Item Column
      {
        // The record source is cast to List<object> of ModelItemVM. An empty grid gives a width of
        // 0.
        var models = ((System.Collections.Generic.List<object>)this.DataGrid.View.Records.GetSource()).Cast<ModelItemVM>();
        if (!models.Any())
          return 0;
        // The first child item is used as the sample when one exists; otherwise the first record
        // is used.
        var sample_item = models.FirstOrDefault(m => m.IsChildItem) ?? models.First();
        maxWidth = MeasureTemplate(sampleSize, sample_item, column, GridQueryBounds.Width).Width;
      }
      else if (column is GridTemplateColumn)
        maxWidth = this.GetTemplateCellWidth(column);
      else
        maxWidth = this.GetTextCellWidth(column);

      return Math.Round(maxWidth);
    }

    private double GetTemplateCellWidth(GridColumn column)
    {
      double maxWidth = 0d;
      int columnIndex = base.DataGrid.Columns.IndexOf(column);
      int index = GridIndexResolver.ResolveToScrollColumnIndex(base.DataGrid, columnIndex);
      double width = this.DataGrid.GetVisualContainer().ColumnWidths[index];
      double height = this.DataGrid.GetVisualContainer().RowHeights.DefaultLineSize;
      Size sampleSize = new Size(width, height);

      this.DataGrid.View.Records.SuspendUpdates();
      // The row count is the grid height divided by the row height, rounded up, plus one, capped
      // at the record count. For example, a height of 200 with rows of 24 gives 9 + 1 = 10 rows,
      // or 6 rows when there are only 6 records. Updates are resumed on the early return as well.
      int visibleRows = Math.Min(Convert.ToInt32(Math.Ceiling(DataGrid.ActualHeight / height)) + 1, this.DataGrid.View.Records.Count);// incase if view have no data and data grid contain some header
      if (visibleRows == 0)
      {
        this.DataGrid.View.Records.ResumeUpdates();
        return 0d;
      }

      for (int row = 0; row < visibleRows; row++)
      {
        Syncfusion.Data.RecordEntry record = this.DataGrid.View.Records[row];
        if (record != null && record.Data != null)
        {
          var neededSize = MeasureTemplate(sampleSize, record.Data, column, GridQueryBounds.Width);
          if (!neededSize.IsEmpty)
          {
            if (maxWidth < neededSize.Width)
              maxWidth = neededSize.Width;
          }
        }
      }
      this.DataGrid.View.Records.ResumeUpdates();

      return maxWidth;
    }

    private double GetTextCellWidth(GridColumn column)
    {
      double maxWidth = 0d;
      int columnIndex = base.DataGrid.Columns.IndexOf(column);
      int index = GridIndexResolver.ResolveToScrollColumnIndex(base.DataGrid, columnIndex);
      double width = this.DataGrid.GetVisualContainer().ColumnWidths[index];
      double height = this.DataGrid.GetVisualContainer().RowHeights.DefaultLineSize;
      int maxLength = 0;
      string text = string.Empty;
      Size sampleSize = new Size(width, height);
      object recordAtMax = null;

      var records = this.DataGrid.View.Records.GetSource();
      if (!records.Any())
        return 0;
      // Rows up to this index are visible; rows past it are still scanned, but with different
      // handling.
      int lastBodyIdx = this.DataGrid.GetVisualContainer().ScrollRows.LastBodyVisibleLineIndex;

      var prop_match = m_prop_parser.Match(column.MappingName);
      int prop_idx = -1;
      // A mapping name that is not of the Properties[n] form leaves the group empty, so TryParse
      // fails and the width is 0.
      if (!int.TryParse(prop_match.Groups[1].Value, out prop_idx))
      {
        return 0;
      }
      // A null property is skipped within the visible rows, and the scan stops at the first null
      // past them. A null string from GetString also stops the scan. Because of the >= test, a tie
      // keeps the later row.
      for (int row = 0; row < records.Count(); row++)
      {
        var item = records[row] as ModelItemVM;
        var data = item.Properties[prop_idx] != null ? new VariantDataWrapper(item.Properties[prop_idx]) : null;
        if (data == null)
        {
          if (row > lastBodyIdx)
            break;
          continue;
        }
        var cell_text = data.GetString(row <= lastBodyIdx);
        if (cell_text == null)
          break;
        if (cell_text.Length >= maxLength)
        {
          maxLength = cell_text.Length;
          text = cell_text;
          recordAtMax = item;
        }
      }
      if (recordAtMax != null)
        maxWidth = MeasureText(sampleSize, text, column, recordAtMax, GridQueryBounds.Width).Width;
      return maxWidth;
    }

    private Regex m_prop_parser;
  }
}
