// Stand-in for Syncfusion's WPF GridDataControl family (Syncfusion.Windows.Controls.Grid: the control, its
// table model, visible and sort columns, column styles, cell style infos with their record identity, current
// cell, selection and event args; the record view of Syncfusion.Windows.Data). Paid library, not served.
// Called members only. WPF does not run here: the grid draws nothing, but it answers from what it is given:
// row 0 is the header, row n the n-th record of ItemsSource (in SortColumns order), column c the c-th visible
// column; the model's styles carry that record and column, and its selection gives back those records. No
// mouse or keyboard reaches it, so its cell events are raised by no one here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Syncfusion.Windows.ComponentModel;
using Syncfusion.Windows.Controls.Cells;
using Syncfusion.Windows.Controls.Scroll;
using Syncfusion.Windows.Data;

namespace Syncfusion.Windows.Data
{
    public class GridDataRecord
    {
        public GridDataRecord(object data)
        {
            Data = data;
        }

        public object Data { get; }
    }

    public class GridDataRecordsList : List<GridDataRecord>
    {
        public int IndexOfRecord(object data)
        {
            return FindIndex(r => Equals(r.Data, data));
        }
    }

    public class GridDataCollectionView
    {
        public GridDataRecordsList Records { get; } = new GridDataRecordsList();
    }
}

namespace Syncfusion.Windows.Controls.Grid
{
    public enum GridDirectionType
    {
        Left,
        Right,
        Up,
        Down
    }

    public enum ContextMenuOptions
    {
        None,
        SystemContextMenu
    }

    public struct GridDataControlLength
    {
        public GridDataControlLength(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public class GridDataColumnStyle
    {
        public string CellType { get; set; }
        public DataTemplate CellItemTemplate { get; set; }
        public DataTemplate CellEditTemplate { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
    }

    public class GridDataVisibleColumn : DependencyObject
    {
        public static readonly DependencyProperty IsHiddenProperty = DependencyProperty.Register(
            nameof(IsHidden), typeof(bool), typeof(GridDataVisibleColumn), new PropertyMetadata(false));

        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            nameof(Width), typeof(GridDataControlLength), typeof(GridDataVisibleColumn), new PropertyMetadata(new GridDataControlLength(100)));

        public string MappingName { get; set; }
        public string HeaderText { get; set; }
        public bool AllowSort { get; set; }
        public GridDataColumnStyle ColumnStyle { get; set; }

        public bool IsHidden
        {
            get { return (bool)GetValue(IsHiddenProperty); }
            set { SetValue(IsHiddenProperty, value); }
        }

        public GridDataControlLength Width
        {
            get { return (GridDataControlLength)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public double ActualWidth
        {
            get { return IsHidden ? 0 : Width.Value; }
        }
    }

    public class GridDataVisibleColumns : ObservableCollection<GridDataVisibleColumn>
    {
        public GridDataVisibleColumn this[string mappingName]
        {
            get { return this.FirstOrDefault(c => c.MappingName == mappingName); }
        }
    }

    public class GridDataSortColumn
    {
        public string ColumnName { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }

    public class GridDataSortColumns : ObservableCollection<GridDataSortColumn>
    {
    }

    public class GridDataTableProperties
    {
        public GridDataTableProperties(GridDataControl owner)
        {
            Owner = owner;
        }

        public GridDataControl Owner { get; }

        public GridDataVisibleColumns VisibleColumns
        {
            get { return Owner.VisibleColumns; }
        }
    }

    /// <summary>Where a data cell comes from: its record and column.</summary>
    public class GridDataTableStyleInfoIdentity
    {
        public GridDataTableStyleInfoIdentity(object record, GridDataVisibleColumn column, int rowIndex, int columnIndex)
        {
            Record = record;
            Column = column;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public object Record { get; }
        public GridDataVisibleColumn Column { get; }
        public int RowIndex { get; }
        public int ColumnIndex { get; }
    }

    public class GridDataStyleInfo : GridStyleInfo
    {
        public GridDataTableStyleInfoIdentity CellIdentity { get; set; }

        /// <summary>The value of the cell's record in its column (what the cell templates bind to).</summary>
        public object CellBoundValue
        {
            get
            {
                return CellIdentity == null || CellIdentity.Record == null ? null
                    : GridDataTable.ReadValue(CellIdentity.Record, CellIdentity.Column?.MappingName);
            }
        }
    }

    public class GridDataSortColumnsChangedEventArgs : EventArgs
    {
    }

    public delegate void GridDataSortColumnsChangedEventHandler(object sender, GridDataSortColumnsChangedEventArgs args);

    /// <summary>The table of the model: the records' values by column.</summary>
    public class GridDataTable
    {
        public GridDataTable(GridDataTableModel model)
        {
            Model = model;
        }

        public GridDataTableModel Model { get; }

        public event GridDataSortColumnsChangedEventHandler SortColumnsChanged;

        public object GetValue(int recordIndex, string mappingName)
        {
            var records = Model.View.Records;
            return recordIndex >= 0 && recordIndex < records.Count ? ReadValue(records[recordIndex].Data, mappingName) : null;
        }

        internal void RaiseSortColumnsChanged()
        {
            SortColumnsChanged?.Invoke(this, new GridDataSortColumnsChangedEventArgs());
        }

        /// <summary>A record's value in a column: a data row's field, else the property of that name.</summary>
        internal static object ReadValue(object record, string mappingName)
        {
            if (record == null || string.IsNullOrEmpty(mappingName))
                return null;
            if (record is DataRowView view)
                return view.Row.Table.Columns.Contains(mappingName) ? view[mappingName] : null;
            if (record is DataRow row)
                return row.Table.Columns.Contains(mappingName) ? row[mappingName] : null;
            return record.GetType().GetProperty(mappingName)?.GetValue(record);
        }
    }

    public class GridDataCurrencyManager
    {
        private readonly GridDataTableModel m_model;

        public GridDataCurrencyManager(GridDataTableModel model)
        {
            m_model = model;
        }

        public GridCurrentCell CurrentCell
        {
            get { return m_model.Grid.CurrentCell; }
        }

        public int CurrentRecordIndex
        {
            get { return CurrentCell.HasCurrentCell ? GridDataTableModelHelper.ResolveIndexToRecordPosition(m_model, CurrentCell.RowIndex) : -1; }
        }
    }

    /// <summary>The hidden columns of the model, read off its visible columns.</summary>
    public class GridDataColumnWidths : ILineSizeHost
    {
        private readonly GridDataTableModel m_model;

        public GridDataColumnWidths(GridDataTableModel model)
        {
            m_model = model;
        }

        public bool GetHidden(int index, out int repeatValueCount)
        {
            // This stub always reports a run of one line. Syncfusion reports how many following
            // lines share the same hidden state, so a caller that steps by the count visits every
            // line here.
            repeatValueCount = 1;
            var columns = m_model.Owner.VisibleColumns;
            return index >= 0 && index < columns.Count && columns[index].IsHidden;
        }
    }

    /// <summary>The grid inside a GridDataControl.</summary>
    public class GridDataControlBaseImpl : GridControlBase
    {
        public GridDataControlBaseImpl(GridDataTableModel model)
        {
            Model = model;
        }

        public GridDataTableModel Model { get; }
    }

    /// <summary>The model of a GridDataControl: header row 0, then one row per record.</summary>
    public class GridDataTableModel : GridModel
    {
        private readonly Dictionary<long, GridDataStyleInfo> m_styles = new Dictionary<long, GridDataStyleInfo>();

        public GridDataTableModel(GridDataControl owner)
        {
            Owner = owner;
            Grid = new GridDataControlBaseImpl(this);
            Views.Add(Grid);
            CurrencyManager = new GridDataCurrencyManager(this);
            Table = new GridDataTable(this);
            TableProperties = new GridDataTableProperties(owner);
            ColumnWidths = new GridDataColumnWidths(this);
            HeaderRows = 1;
            RowCount = 1;
        }

        public GridDataControl Owner { get; }
        public GridDataControlBaseImpl Grid { get; }
        public GridDataCurrencyManager CurrencyManager { get; }
        public GridDataTable Table { get; }
        public GridDataTableProperties TableProperties { get; }
        public GridDataColumnWidths ColumnWidths { get; }
        public GridDataCollectionView View { get; } = new GridDataCollectionView();
        public GridStyleInfo HeaderStyle { get; } = new GridStyleInfo();

        public RowColumnIndex CurrentCellState
        {
            get { return Grid.CurrentCell.CellRowColumnIndex; }
        }

        /// <summary>The ranges of the hidden columns.</summary>
        public GridRangeInfoList HiddenColRanges
        {
            get
            {
                var ranges = new GridRangeInfoList();
                for (int i = 0; i < Owner.VisibleColumns.Count; i++)
                    if (Owner.VisibleColumns[i].IsHidden)
                        ranges.Add(GridRangeInfo.Col(i));
                return ranges;
            }
        }

        /// <summary>The style of a cell: for a data row it names the record and column, and the
        /// QueryCellInfo listeners fill it in.</summary>
        public new GridDataStyleInfo this[int rowIndex, int columnIndex]
        {
            get
            {
                long key = ((long)rowIndex << 32) | (uint)columnIndex;
                if (!m_styles.TryGetValue(key, out GridDataStyleInfo style))
                    m_styles[key] = style = new GridDataStyleInfo { GridModel = this, RowIndex = rowIndex, ColumnIndex = columnIndex };
                var columns = Owner.VisibleColumns;
                GridDataVisibleColumn column = columnIndex >= 0 && columnIndex < columns.Count ? columns[columnIndex] : null;
                int position = GridDataTableModelHelper.ResolveIndexToRecordPosition(this, rowIndex);
                object record = position >= 0 && position < View.Records.Count ? View.Records[position].Data : null;
                style.CellIdentity = column == null || (record == null && rowIndex >= HeaderRows) ? null
                    : new GridDataTableStyleInfoIdentity(record, column, rowIndex, columnIndex);
                if (rowIndex < HeaderRows)
                    style.CellType = "HeaderCell";
                else if (style.CellType == null)
                    style.CellType = column?.ColumnStyle?.CellType ?? "TextBox";
                RaiseQueryCellInfo(new GridQueryCellInfoEventArgs(new RowColumnIndex(rowIndex, columnIndex), style));
                return style;
            }
        }

        /// <summary>Reads the records again from the control's items, in its sort order.</summary>
        internal void Refresh()
        {
            m_styles.Clear();
            View.Records.Clear();
            IEnumerable<object> items = (Owner.Items ?? new object[0]).Cast<object>();
            IOrderedEnumerable<object> sorted = null;
            foreach (GridDataSortColumn sort in Owner.SortColumns)
            {
                string name = sort.ColumnName;
                Func<object, object> key = item => GridDataTable.ReadValue(item, name);
                var comparer = Comparer<object>.Create((a, b) => a == null ? (b == null ? 0 : -1) : b == null ? 1 :
                    a is IComparable c && a.GetType() == b.GetType() ? c.CompareTo(b) : string.CompareOrdinal(a.ToString(), b.ToString()));
                bool descending = sort.SortDirection == ListSortDirection.Descending;
                sorted = sorted == null
                    ? (descending ? items.OrderByDescending(key, comparer) : items.OrderBy(key, comparer))
                    : (descending ? sorted.ThenByDescending(key, comparer) : sorted.ThenBy(key, comparer));
            }
            foreach (object item in sorted ?? items)
                View.Records.Add(new GridDataRecord(item));
            RowCount = View.Records.Count + HeaderRows;
            ColumnCount = Owner.VisibleColumns.Count;
        }
    }

    public static class GridDataTableModelHelper
    {
        public static int ResolveIndexToRecordPosition(GridDataTableModel model, int rowIndex)
        {
            return rowIndex - model.HeaderRows;
        }

        public static int ResolvePositionToIndex(GridDataTableModel model, int position)
        {
            return position < 0 ? -1 : position + model.HeaderRows;
        }

        public static int ResolvePositionToVisibleColumnIndex(GridDataTableModel model, int columnIndex)
        {
            return columnIndex;
        }
    }

    /// <summary>The renderer of the data grid's template cells.</summary>
    public class GridDataDataTemplateCellRenderer : GridVirtualizingCellRendererBase<GridCell>
    {
    }

    public class ValueCellAppearance
    {
    }

    public class RowAppearence
    {
        public Brush CurrentCellSelectionBackground { get; set; }
        public Brush CurrentCellSelectionForeground { get; set; }
        public Brush HighlightSelectionBackground { get; set; }
        public Brush HighlightSelectionForeground { get; set; }
    }

    public class GridDataStyleManager
    {
        public ValueCellAppearance ValueCellAppearance { get; set; }
        public RowAppearence RowAppearence { get; set; }
    }

    public class GridDataRecordsSelectionChangedEventArgs : SyncfusionRoutedEventArgs
    {
        public GridDataRecordsSelectionChangedEventArgs(IList addedItems, IList removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList AddedItems { get; }
        public IList RemovedItems { get; }
    }

    public delegate void GridDataRecordsSelectionChangedEventHandler(object sender, GridDataRecordsSelectionChangedEventArgs e);

    /// <summary>A grid bound to a list of records, shown through its visible columns.</summary>
    public class GridDataControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(object), typeof(GridDataControl), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(GridDataControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private bool m_model_loaded;

        public GridDataControl()
        {
            Model = new GridDataTableModel(this);
            VisibleColumns.CollectionChanged += (s, e) => Model.Refresh();
            SortColumns.CollectionChanged += (s, e) =>
            {
                Model.Refresh();
                Model.Table.RaiseSortColumnsChanged();
            };
            SelectedItems.CollectionChanged += OnSelectedItemsChanged;
            Loaded += (s, e) => LoadModel();
            AddVisualChild(Model.Grid);
        }

        // The inner grid is this control's visual child, so handlers given the inner grid find the control.
        protected override int VisualChildrenCount
        {
            get { return base.VisualChildrenCount + 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return index == base.VisualChildrenCount ? Model.Grid : base.GetVisualChild(index);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            Model.Grid.Measure(constraint);
            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            Model.Grid.Arrange(new Rect(arrangeBounds));
            return base.ArrangeOverride(arrangeBounds);
        }

        public GridDataTableModel Model { get; }
        public GridDataVisibleColumns VisibleColumns { get; } = new GridDataVisibleColumns();
        public GridDataSortColumns SortColumns { get; } = new GridDataSortColumns();
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();
        public GridDataStyleManager StyleManager { get; set; }
        public ContextMenuOptions ContextMenuOptions { get; set; }
        public bool AllowSort { get; set; } = true;
        public bool EnableTriStateSorting { get; set; }
        public bool AutoFocusCurrentItem { get; set; } = true;

        /// <summary>The records: a list, or a list source such as a DataTable (its rows' views).</summary>
        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public event EventHandler ModelLoaded;
        public event GridCellClickEventHandler CellClick;
        public event GridCellKeyEventHandler CellPreviewKeyDown;
        public event GridRoutedEventHandler CurrentCellActivated;
        public event GridCurrentCellDeactivatedEventHandler CurrentCellDeactivated;
        public event GridCancelRoutedEventHandler CurrentCellChanging;
        public event GridCancelRoutedEventHandler CurrentCellStartEditing;
        public event GridRoutedEventHandler CurrentCellEditingComplete;
        public event GridCurrentCellLoadedEventHandler CurrentCellLoaded;
        public event GridCurrentCellMovingEventHandler CurrentCellMoving;
        public event GridDataRecordsSelectionChangedEventHandler RecordsSelectionChanged;
        public event GridResizingColumnsEventHandler ResizingColumns;

        /// <summary>Tells the listeners the model is ready, once (the control does it when it is loaded).</summary>
        private void LoadModel()
        {
            if (m_model_loaded)
                return;
            m_model_loaded = true;
            Model.Refresh();
            ModelLoaded?.Invoke(this, EventArgs.Empty);
        }

        internal IEnumerable Items { get; private set; }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (GridDataControl)d;
            if (control.Items is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= control.OnItemsChanged;
            if (control.Items is IBindingList oldList)
                oldList.ListChanged -= control.OnListChanged;
            control.Items = e.NewValue is IListSource source ? source.GetList() : e.NewValue as IEnumerable;
            if (control.Items is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += control.OnItemsChanged;
            else if (control.Items is IBindingList newList)
                newList.ListChanged += control.OnListChanged;
            control.Model.Refresh();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Model.Refresh();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            Model.Refresh();
        }

        private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IList added = e.NewItems ?? new object[0];
            IList removed = e.OldItems ?? new object[0];
            if (added.Count != 0 || removed.Count != 0)
                RecordsSelectionChanged?.Invoke(this, new GridDataRecordsSelectionChangedEventArgs(added, removed));

            // The selected records are the selected rows.
            Model.Selections.Clear();
            foreach (object record in SelectedItems)
            {
                int row = GridDataTableModelHelper.ResolvePositionToIndex(Model, Model.View.Records.IndexOfRecord(record));
                if (row >= 0)
                    Model.Selections.Add(GridRangeInfo.Row(row));
            }
            Model.RaiseSelectionChanged(new GridSelectionChangedEventArgs(null));
        }
    }
}
