// Stand-in for the Syncfusion WPF tree grid (SfTreeGrid) and the data grid's sorting, filtering and selection
// types the program names with it (Syncfusion.Data, Syncfusion.UI.Xaml.Grid, .TreeGrid, .ScrollAxis); the data
// grid itself (SfDataGrid, GridColumn, Columns, CurrentCellManager …) stands in ../DataGrid.cs.
// WPF does not run here: called members only; columns, sort descriptions, comparers and filter
// predicates keep what callers put in them, the views answer from the items source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.TreeGrid")]

namespace Syncfusion.Data
{
    public class SortComparer
    {
        public string PropertyName { get; set; }
        public IComparer<object> Comparer { get; set; }
    }

    public class SortComparers : ObservableCollection<SortComparer> { }

    public enum FilterType { Equals, NotEquals, LessThan, LessThanOrEqual, GreaterThan, GreaterThanOrEqual, Contains, StartsWith, EndsWith }

    public class FilterPredicate
    {
        public FilterType FilterType { get; set; }
        public object FilterValue { get; set; }
        public bool IsCaseSensitive { get; set; }
    }

    [Flags]
    public enum NotificationSubscriptionMode { None = 0, CollectionChange = 1, PropertyChange = 2 }

}

namespace Syncfusion.UI.Xaml.ScrollAxis
{
    public struct RowColumnIndex
    {
        public RowColumnIndex(int rowIndex, int columnIndex) { RowIndex = rowIndex; ColumnIndex = columnIndex; }
        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }
    }
}

namespace Syncfusion.UI.Xaml.Grid
{
    using Syncfusion.Data;
    using Syncfusion.UI.Xaml.ScrollAxis;

    public enum GridSelectionMode { None, Single, Multiple, Extended }

    public class GridColumnBase : DependencyObject
    {
        public string MappingName { get; set; }
        public string HeaderText { get; set; }
        public double Width { get; set; } = double.NaN;
        public double MinimumWidth { get; set; }
        public bool IsHidden { get; set; }
        public bool AllowSorting { get; set; } = true;
        public bool AllowFiltering { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public ObservableCollection<FilterPredicate> FilterPredicates { get; } = new ObservableCollection<FilterPredicate>();
    }

    public class SortColumnDescription
    {
        public string ColumnName { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }

    public class GridSelectionChangedEventArgs : EventArgs
    {
        public IList<object> AddedItems { get; } = new List<object>();
        public IList<object> RemovedItems { get; } = new List<object>();
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    public class GridCopyPasteEventArgs : EventArgs
    {
        public bool Handled { get; set; }
        public object OriginalSender { get; set; }
    }

    public class GridColumnContextMenuInfo
    {
        public GridColumn Column { get; set; }
    }
}

namespace Syncfusion.UI.Xaml.TreeGrid
{
    using Syncfusion.Data;
    using Syncfusion.UI.Xaml.Grid;
    using Syncfusion.UI.Xaml.ScrollAxis;

    public class TreeGridColumn : GridColumnBase { }
    public class TreeGridTextColumn : TreeGridColumn { }
    public class TreeGridTemplateColumn : TreeGridColumn { }

    public class TreeGridColumns : ObservableCollection<TreeGridColumn>
    {
        public TreeGridColumn this[string mappingName] { get { return this.FirstOrDefault(c => c.MappingName == mappingName); } }
    }

    public class TreeNode
    {
        public object Item { get; set; }
        public TreeNode ParentNode { get; set; }
        public bool IsExpanded { get; set; }
        public int Level { get; set; }
    }

    public class TreeNodes : List<TreeNode> { }

    public class TreeGridView
    {
        private readonly SfTreeGrid m_grid;
        internal TreeGridView(SfTreeGrid grid) { m_grid = grid; }
        public Predicate<object> Filter { get; set; }
        public object CurrentItem { get; set; }
        public ObservableCollection<SortColumnDescription> SortDescriptions { get { return m_grid.SortColumnDescriptions; } }
        public event EventHandler CurrentChanged;
        public event NotifyCollectionChangedEventHandler NodeCollectionChanged;

        // The top-level items of the source that the filter keeps.
        public TreeNodes Nodes
        {
            // Builds new, unsorted root nodes on every read and leaves out children; the real view
            // keeps its node tree and applies the sort descriptions.
            get
            {
                var nodes = new TreeNodes();
                foreach (var item in m_grid.ItemsSource ?? new object[0])
                    if (Filter == null || Filter(item))
                        nodes.Add(new TreeNode { Item = item });
                return nodes;
            }
        }

        public void RefreshFilter() { NodeCollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)); }
        public void Refresh() { RefreshFilter(); }
        internal void RaiseCurrentChanged() { CurrentChanged?.Invoke(this, EventArgs.Empty); }
    }

    public enum DropPosition { None, DropAbove, DropBelow, DropAsChild }

    public class TreeGridRowDragStartEventArgs : EventArgs
    {
        public ObservableCollection<TreeNode> DraggingNodes { get; } = new ObservableCollection<TreeNode>();
        public bool Handled { get; set; }
    }

    public class TreeGridRowDragOverEventArgs : EventArgs
    {
        public bool ShowDragUI { get; set; }
        public bool IsFromOutSideSource { get; set; }
        public bool Handled { get; set; }
        public TreeNode TargetNode { get; set; }
        public DropPosition DropPosition { get; set; }
    }

    public class TreeGridRowDropEventArgs : TreeGridRowDragOverEventArgs { }

    public class TreeGridRowDragDropController
    {
        public event EventHandler<TreeGridRowDragStartEventArgs> DragStart;
        public event EventHandler<TreeGridRowDragOverEventArgs> DragOver;
        public event EventHandler<TreeGridRowDropEventArgs> Drop;
    }

    public class TreeDataColumnBase : GridCurrentCellInfo
    {
        public bool IsCurrentCell { get; set; }
        public int RowIndex { get; set; }
    }

    public class TreeGridColumnContextMenuInfo
    {
        public TreeGridColumn Column { get; set; }
    }

    public class TreeGridNodeContextMenuInfo
    {
        public TreeNode TreeNode { get; set; }
    }

    public class TreeGridContextMenuEventArgs : EventArgs
    {
        public object ContextMenuInfo { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void TreeGridContextMenuOpeningEventHandler(object sender, TreeGridContextMenuEventArgs e);

    public class TreeGridFilterChangedEventArgs : EventArgs
    {
        public TreeGridColumn Column { get; set; }
    }

    public delegate void TreeGridFilterChangedEventHandler(object sender, TreeGridFilterChangedEventArgs e);

    public delegate void GridCopyPasteEventHandler(object sender, GridCopyPasteEventArgs e);

    public class SfTreeGrid : Control
    {
        private IEnumerable m_items;

        public SfTreeGrid() { View = new TreeGridView(this); }

        public IEnumerable ItemsSource
        {
            get { return m_items; }
            set { m_items = value; ItemsSourceChanged?.Invoke(this, EventArgs.Empty); }
        }
        public string ChildPropertyName { get; set; }
        public bool AutoGenerateColumns { get; set; }
        public bool AllowSorting { get; set; }
        public bool AllowFiltering { get; set; }
        public bool AllowDraggingRows { get; set; }
        public GridSelectionMode SelectionMode { get; set; }
        public ContextMenu RecordContextMenu { get; set; }
        public ContextMenu HeaderContextMenu { get; set; }
        public NotificationSubscriptionMode NotificationSubscriptionMode { get; set; }
        public TreeGridColumns Columns { get; } = new TreeGridColumns();
        public SortComparers SortComparers { get; } = new SortComparers();
        public ObservableCollection<SortColumnDescription> SortColumnDescriptions { get; } = new ObservableCollection<SortColumnDescription>();
        public ObservableCollection<object> SelectedItems { get; set; } = new ObservableCollection<object>();
        public TreeGridView View { get; }
        public GridSelectionController SelectionController { get; } = new GridSelectionController();
        public TreeGridRowDragDropController RowDragDropController { get; } = new TreeGridRowDragDropController();
        public event EventHandler ItemsSourceChanged;
        public event TreeGridFilterChangedEventHandler FilterChanged;
        public event TreeGridContextMenuOpeningEventHandler TreeGridContextMenuOpening;
        public event GridCopyPasteEventHandler CopyContent;
        /// <summary>
        /// ExpandNode and ScrollInView do nothing here; the real grid expands the row and scrolls
        /// it into view.
        /// </summary>
        public void ExpandNode(int rowIndex) { }
        public void ScrollInView(RowColumnIndex index) { }
    }

    public static class TreeGridIndexResolver
    {
        /// <summary>
        /// Assumes one header row and counts root nodes only; the real resolver also counts the
        /// rows of expanded children.
        /// </summary>
        public static int ResolveToRowIndex(SfTreeGrid grid, object item)
        {
            var nodes = grid.View.Nodes;
            for (int i = 0; i < nodes.Count; ++i)
                if (Equals(nodes[i].Item, item))
                    return i + 1;
            return -1;
        }
    }
}

namespace Syncfusion.UI.Xaml.TreeGrid.Filtering
{
    internal static class FilteringNamespace { }
}

namespace Syncfusion.Windows.ComponentModel
{
    public class SyncfusionRoutedEventArgs : RoutedEventArgs
    {
        public SyncfusionRoutedEventArgs() { }
        public SyncfusionRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }

    public class SyncfusionCancelRoutedEventArgs : SyncfusionRoutedEventArgs
    {
        public bool Cancel { get; set; }
    }
}
