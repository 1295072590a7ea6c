// Stand-in for the Syncfusion WPF data grid (Syncfusion.UI.Xaml.Grid.SfDataGrid with its columns, column
// sizer, copy/paste, unbound rows and query events; the record view of Syncfusion.Data; the Excel export
// of Syncfusion.UI.Xaml.Grid.Converter and the XlsIO workbook it hands back). Paid library, not served.
// Called members only; the export writes the grid's header texts and the values its columns map to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Grid")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Shared")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Tools.Controls")]

namespace Syncfusion.Data
{
    public class RecordEntry
    {
        public object Data { get; set; }
    }

    public class RecordsList : List<RecordEntry>
    {
        /// <summary>
        /// Empty here, where Syncfusion holds back view updates between these two calls.
        /// </summary>
        public void SuspendUpdates() { }

        public void ResumeUpdates() { }

        public List<object> GetSource() => this.Select(r => r.Data).ToList();
    }

    public enum FilterBehavior { StronglyTyped, StringTyped }
}

namespace Syncfusion.Data.Extensions
{
    public static partial class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        public static List<T> ToList<T>(this IEnumerable source) => source.Cast<T>().ToList();
    }
}

namespace Syncfusion.UI.Xaml.ScrollAxis
{
    public class LineSizeCollection
    {
        public double DefaultLineSize { get; set; } = 24;

        /// <summary>
        /// Every line gets DefaultLineSize in this stub, unlike Syncfusion, which keeps a size for
        /// each row or column.
        /// </summary>
        public double this[int index] => DefaultLineSize;
    }

    public class ScrollAxisBase
    {
        public int LastBodyVisibleLineIndex { get; set; } = -1;
    }

    public enum ScrollToPosition { MakeVisible, Start, Center, End }
}

namespace Syncfusion.UI.Xaml.Grid
{
    using Syncfusion.UI.Xaml.ScrollAxis;

    public enum GridSelectionUnit { Row, Cell, Any }

    public enum GridQueryBounds { Width, Height }

    public enum UnBoundActions { QueryData, CommitData, PasteData }

    public enum UnBoundRowsPosition { None, Top, Bottom }

    public class GridColumn : GridColumnBase
    {
        public double ActualWidth => double.IsNaN(Width) ? MinimumWidth : Width;
        public bool AllowDragging { get; set; }
        public bool AllowResizing { get; set; }
        public bool AllowBlankFilters { get; set; }
        public bool UseBindingValue { get; set; }
        public FilterBehavior FilterBehavior { get; set; }
    }

    public class GridTextColumn : GridColumn { }

    public class GridTemplateColumn : GridColumn { }

    public class GridComboBoxColumn : GridColumn { }

    public class Columns : ObservableCollection<GridColumn>
    {
        public GridColumn this[string mappingName] { get { return this.FirstOrDefault(c => c.MappingName == mappingName); } }

        public void Suspend() { }

        public void Resume() { }
    }

    public class GridUnBoundRow
    {
        public UnBoundRowsPosition Position { get; set; }
        public bool ShowBelowSummary { get; set; }
    }

    public class UnBoundRows : ObservableCollection<GridUnBoundRow> { }

    public class CoveredCellInfo
    {
        public CoveredCellInfo(int left, int right, int top, int bottom)
        {
            Left = left; Right = right; Top = top; Bottom = bottom;
        }

        public int Left { get; }
        public int Right { get; }
        public int Top { get; }
        public int Bottom { get; }
    }

    public class GridHandledEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class QueryRowHeightEventArgs : GridHandledEventArgs
    {
        public int RowIndex { get; set; }
        public double Height { get; set; }
    }

    public class GridUnBoundRowEventsArgs : GridHandledEventArgs
    {
        public UnBoundActions UnBoundAction { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public string CellType { get; set; }
        public object Value { get; set; }
    }

    public class GridQueryCoveredRangeEventArgs : GridHandledEventArgs
    {
        public RowColumnIndex RowColumnIndex { get; set; } = new RowColumnIndex();
        public CoveredCellInfo Range { get; set; }
    }

    public class GridRowSizingOptions { }

    public class GridRecordContextMenuInfo
    {
        public SfDataGrid DataGrid { get; set; }
    }

    public class GridCurrentCellInfo
    {
        public int ColumnIndex { get; set; }
    }

    public class CurrentCellManager
    {
        public GridCurrentCellInfo CurrentCell { get; set; }
        public RowColumnIndex CurrentRowColumnIndex { get; set; }
        public bool HasCurrentCell { get { return CurrentCell != null; } }
        public bool BeginEdit() { return false; }
        public bool EndEdit(bool acceptChanges = true) { return true; }
    }

    public class GridSelectionController
    {
        public CurrentCellManager CurrentCellManager { get; } = new CurrentCellManager();
        public void MoveCurrentCell(RowColumnIndex index, bool needToClearSelection = true) { CurrentCellManager.CurrentRowColumnIndex = index; }
    }

    public class GridQueryableCollectionView
    {
        public RecordsList Records { get; } = new RecordsList();
    }

    public class VisualContainer
    {
        public LineSizeCollection ColumnWidths { get; } = new LineSizeCollection();
        public LineSizeCollection RowHeights { get; } = new LineSizeCollection();
        public ScrollAxisBase ScrollRows { get; } = new ScrollAxisBase();
    }

    public class SfDataGrid : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfDataGrid), new PropertyMetadata(null, (d, e) => ((SfDataGrid)d).Reload()));

        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
            nameof(Columns), typeof(Columns), typeof(SfDataGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(SfDataGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public SfDataGrid()
        {
            Columns = new Columns();
            GridColumnSizer = new GridColumnSizer(this);
            GridCopyPaste = new GridCutCopyPaste(this);
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public Columns Columns { get => (Columns)GetValue(ColumnsProperty); set => SetValue(ColumnsProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public int SelectedIndex
        {
            get => View.Records.FindIndex(r => Equals(r.Data, SelectedItem));
            set => SelectedItem = value >= 0 && value < View.Records.Count ? View.Records[value].Data : null;
        }

        public bool AutoGenerateColumns { get; set; }
        public bool AllowFiltering { get; set; }
        public bool AllowSorting { get; set; }
        public bool AllowResizingColumns { get; set; }
        public GridSelectionUnit SelectionUnit { get; set; }
        public UnBoundRows UnBoundRows { get; } = new UnBoundRows();
        public ContextMenu RecordContextMenu { get; set; }
        public GridColumnSizer GridColumnSizer { get; set; }
        public GridCutCopyPaste GridCopyPaste { get; set; }
        public GridQueryableCollectionView View { get; } = new GridQueryableCollectionView();
        public GridSelectionController SelectionController { get; } = new GridSelectionController();
        public GridSelectionMode SelectionMode { get; set; }
        public SortComparers SortComparers { get; } = new SortComparers();
        public ObservableCollection<SortColumnDescription> SortColumnDescriptions { get; } = new ObservableCollection<SortColumnDescription>();
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();
        public ContextMenu HeaderContextMenu { get; set; }
        internal VisualContainer VisualContainer { get; } = new VisualContainer();

        public event EventHandler<QueryRowHeightEventArgs> QueryRowHeight;
        public event EventHandler<GridUnBoundRowEventsArgs> QueryUnBoundRow;
        public event EventHandler<GridQueryCoveredRangeEventArgs> QueryCoveredRange;
        public event GridSelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Does nothing in this stub, where Syncfusion scrolls the given row and column into view.
        /// </summary>
        public void ScrollInView(RowColumnIndex index) { }

        public void MoveCurrentCell(RowColumnIndex index, bool needToClearSelection = true) { SelectionController.MoveCurrentCell(index, needToClearSelection); }

        internal void RaiseSelectionChanged(GridSelectionChangedEventArgs e) { SelectionChanged?.Invoke(this, e); }

        public void RefreshColumns() => Reload();

        private void Reload()
        {
            View.Records.Clear();
            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                {
                    View.Records.Add(new RecordEntry { Data = item });
                }
            }
        }
    }

    public class GridColumnSizer
    {
        public GridColumnSizer(SfDataGrid grid)
        {
            DataGrid = grid;
        }

        public SfDataGrid DataGrid { get; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }

        public void ResetAutoCalculationforAllColumns() { }

        public void Refresh() { }

        /// <summary>
        /// Always reports no height here, where Syncfusion measures the row's cells and returns
        /// true with the fitted height.
        /// </summary>
        public bool GetAutoRowHeight(int rowIndex, GridRowSizingOptions options, out double height, bool canSkipSizingRow = true)
        {
            height = 0;
            return false;
        }

        protected virtual double CalculateAutoFitWidth(GridColumn column, bool isAuto = false) => column.ActualWidth;

        protected virtual double CalculateCellWidth(GridColumn column, bool setWidth = true) => column.ActualWidth;

        protected virtual void SetStarWidth(double remainingColumnWidth, IEnumerable<GridColumn> remainingColumns) { }

        protected void SetColumnWidth(GridColumn column, double width) => column.Width = width;

        protected Size MeasureTemplate(Size rect, object record, GridColumn column, GridQueryBounds bounds) => Size.Empty;

        protected Size MeasureText(Size rect, string displayText, GridColumn column, object record, GridQueryBounds bounds) => Size.Empty;
    }

    public class GridCutCopyPaste
    {
        protected SfDataGrid dataGrid;

        public GridCutCopyPaste(SfDataGrid grid)
        {
            dataGrid = grid;
        }

        /// <summary>
        /// Copies only SelectedItem, with a tab before each cell, where Syncfusion copies every
        /// selected row, its cells tab-separated and one row per line.
        /// </summary>
        public void Copy()
        {
            var text = new StringBuilder();
            var record = dataGrid.SelectedItem;
            if (record == null)
            {
                return;
            }

            foreach (var column in dataGrid.Columns)
            {
                CopyCell(record, column, ref text);
            }

            Clipboard.SetText(text.ToString());
        }

        protected virtual void CopyCell(object record, GridColumn column, ref StringBuilder text)
        {
            text.Append('\t').Append(Convert.ToString(CellValues.Get(record, column.MappingName)));
        }
    }

    // Reads a column's mapping path ("Name", "Properties[3]") off a record.
    internal static class CellValues
    {
        public static object Get(object record, string path)
        {
            if (record == null || string.IsNullOrEmpty(path))
            {
                return null;
            }

            var bracket = path.IndexOf('[');
            var name = bracket < 0 ? path : path.Substring(0, bracket);
            var value = record.GetType().GetProperty(name)?.GetValue(record);
            if (bracket >= 0 && value is IList list && int.TryParse(path.Substring(bracket + 1).TrimEnd(']'), out var index))
            {
                return index < list.Count ? list[index] : null;
            }

            return value;
        }
    }

    public static class GridIndexResolver
    {
        public static int ResolveToScrollColumnIndex(SfDataGrid grid, int columnIndex) => columnIndex;

        /// <summary>
        /// Always 0 in this stub, where Syncfusion skips row header and indent columns.
        /// </summary>
        public static int ResolveToStartColumnIndex(SfDataGrid grid) { return 0; }

        // The row of a record: its place in the items source (row 0 is the header).
        public static int ResolveToRowIndex(SfDataGrid grid, object record)
        {
            int i = 0;
            foreach (var item in grid.ItemsSource ?? new object[0])
            {
                ++i;
                if (Equals(item, record))
                    return i;
            }
            return -1;
        }
    }
}

namespace Syncfusion.UI.Xaml.Grid.Helpers
{
    using Syncfusion.UI.Xaml.Grid;

    public static class GridHelperExtensions
    {
        public static VisualContainer GetVisualContainer(this SfDataGrid grid) => grid.VisualContainer;

        public static int ResolveToScrollColumnIndex(this SfDataGrid grid, int columnIndex) => columnIndex;
    }
}

namespace Syncfusion.UI.Xaml.Grid.Converter
{
    using Syncfusion.UI.Xaml.Grid;
    using Syncfusion.XlsIO;

    public enum ExportMode { Value, Text }

    public class ExcelExportingOptions
    {
        public ExportMode ExportMode { get; set; }
        public List<string> ExcludeColumns { get; } = new List<string>();
    }

    public static class GridExcelExportExtensions
    {
        /// <summary>
        /// ExportMode is ignored and every cell is written as text, unlike Syncfusion, which writes
        /// typed cell values in Value mode.
        /// </summary>
        public static ExcelEngine ExportToExcel(this SfDataGrid grid, GridQueryableCollectionView view, ExcelExportingOptions options)
        {
            var columns = grid.Columns.Where(c => !options.ExcludeColumns.Contains(c.MappingName ?? "")).ToList();
            var rows = new List<IList<string>> { columns.Select(c => c.HeaderText).ToList() };
            rows.AddRange(view.Records.Select(r => (IList<string>)columns.Select(c => Convert.ToString(CellValues.Get(r.Data, c.MappingName))).ToList()));
            var engine = new ExcelEngine();
            IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
            for (int row = 0; row < rows.Count; row++)
                for (int column = 0; column < rows[row].Count; column++)
                    sheet[row + 1, column + 1].Text = rows[row][column];
            return engine;
        }
    }
}

namespace Syncfusion.Windows.Shared
{
    public class DoubleTextBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(double?), typeof(DoubleTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double? Value { get => (double?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    }

    public class IntegerTextBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(long?), typeof(IntegerTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public long? Value { get => (long?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    }
}

namespace Syncfusion.Windows.Controls.Input
{
    public class SfTextBoxExt : TextBox { }
}
