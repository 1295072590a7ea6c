// Stand-in for more of the Syncfusion WPF GridTreeControl family (Syncfusion.Windows.Controls.Grid) that the
// takeoff trees (013) use: the tree's request events (node images, child items), its nodes' children, the
// inner grid's cell events (key, click, query cell info, start editing), its sort and columns.
// WPF does not run here: members keep what is set on them; the nodes come from the items source or the
// request events; the sort orders the root nodes by the sort property read off their items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Syncfusion.Windows.Controls.Cells;

namespace Syncfusion.Windows.Controls.Grid
{
    public enum InvalidateAction
    {
        InvalidateValue,
        ReinitializeCell
    }

    public enum GridTreeStartUpExpandState
    {
        None,
        ExpandToLevel2
    }

    public class GridTreeRequestNodeImageEventArgs : EventArgs
    {
        public GridTreeRequestNodeImageEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; }
        public ImageSource NodeImage { get; set; }
    }

    public delegate void GridTreeRequestNodeImageEventHandler(object sender, GridTreeRequestNodeImageEventArgs args);

    public class GridTreeRequestTreeItemsEventArgs : EventArgs
    {
        public GridTreeRequestTreeItemsEventArgs(object parentItem)
        {
            ParentItem = parentItem;
        }

        public object ParentItem { get; }
        public IEnumerable ChildList { get; set; }
    }

    public delegate void GridTreeRequestTreeItemsEventHandler(object sender, GridTreeRequestTreeItemsEventArgs args);

    /// <summary>The header cell of a tree column.</summary>
    public class GridTreeHeaderCellControl : ContentControl
    {
    }

    public partial class GridResizingColumnsEventArgs
    {
        public GridRangeInfo Columns { get; set; }
    }

    public partial class GridTreeNode
    {
        public bool Expanded
        {
            get { return IsExpanded; }
            set { IsExpanded = value; }
        }

        public GridTreeNodes ChildNodes { get; } = new GridTreeNodes();

        public bool HasChildNodes
        {
            get { return ChildNodes.Count > 0; }
        }
    }

    public partial class GridTreeControlImpl
    {
        public GridTreeNodes RootNodes { get; } = new GridTreeNodes();
        public InvalidateAction InvalidateActionOnCellChange { get; set; }
        public GridTreeStartUpExpandState ExpandStateAtStartUp { get; set; }

        /// <summary>"MappingName ASC" or "MappingName DESC": what <see cref="SortComparer"/> orders nodes by.</summary>
        public string SortProperty { get; set; }

        public ObservableCollection<GridTreeColumn> Columns
        {
            get { return ParentTreeControl?.Columns; }
        }

        public IComparer<GridTreeNode> SortComparer
        {
            get { return new NodeComparer(SortProperty); }
        }

        public event GridCellKeyEventHandler CurrentCellPreviewKeyDown;
        public event GridRoutedEventHandler CurrentCellActivated;
        public event GridCellClickEventHandler CellClick;
        public event GridCancelRoutedEventHandler CurrentCellStartEditing;
        public event GridQueryCellInfoEventHandler QueryCellInfo;

        /// <summary>The mapping name of a grid column (column 0 is the row header).</summary>
        public string PropertyNameFromColumnIndex(int columnIndex)
        {
            int index = columnIndex - 1;
            return Columns != null && index >= 0 && index < Columns.Count ? Columns[index].MappingName : null;
        }

        private sealed class NodeComparer : IComparer<GridTreeNode>
        {
            private readonly string m_name;
            private readonly int m_sign = 1;

            public NodeComparer(string sortProperty)
            {
                string[] parts = (sortProperty ?? string.Empty).Trim().Split(' ');
                m_name = parts[0];
                if (parts.Length > 1 && string.Equals(parts[parts.Length - 1], "DESC", StringComparison.OrdinalIgnoreCase))
                    m_sign = -1;
            }

            public int Compare(GridTreeNode x, GridTreeNode y)
            {
                object a = Value(x?.Item), b = Value(y?.Item);
                if (a == null || b == null)
                    return m_sign * ((a == null ? 0 : 1) - (b == null ? 0 : 1));
                if (a.GetType() != b.GetType())
                    return m_sign * string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
                return m_sign * Comparer.Default.Compare(a, b);
            }

            private object Value(object item)
            {
                object value = GridDataTable.ReadValue(item, m_name);
                return value is DBNull ? null : value;
            }
        }
    }

    /// <summary>
    /// The tree's nodes come from its ItemsSource (children through the ChildPropertyName relation of a row) or,
    /// without one, from its RequestTreeItems listeners: the root items once the model is loaded, a node's
    /// children when it expands. The inner grid's Nodes are the rows shown: the root nodes and the children of
    /// expanded nodes, in tree order.
    /// </summary>
    public partial class GridTreeControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(GridTreeControl),
            new PropertyMetadata(null, (d, e) => ((GridTreeControl)d).PopulateRootNodes()));

        public GridTreeControl()
        {
            ModelLoaded += (sender, e) => PopulateRootNodes();
            ExpandStateChanged += OnExpandStateChanged;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public GridStyleInfo ColumnHeaderStyle { get; } = new GridStyleInfo();
        public bool ShowRowHeader { get; set; }

        public event GridTreeRequestNodeImageEventHandler RequestNodeImage;
        public event GridTreeRequestTreeItemsEventHandler RequestTreeItems;

        public void CollapseNode(GridTreeNode node)
        {
            if (!node.IsExpanded)
                return;
            node.IsExpanded = false;
            ExpandStateChanged?.Invoke(this, new GridTreeNodeEventArgs(node, GridTreeNodeActions.Collapse));
        }

        private IEnumerable ChildItems(object parentItem)
        {
            if (ItemsSource == null || RequestTreeItems != null)
            {
                var args = new GridTreeRequestTreeItemsEventArgs(parentItem);
                RequestTreeItems?.Invoke(this, args);
                return args.ChildList;
            }
            if (parentItem == null)
                return ItemsSource;
            var row = parentItem as DataRowView;
            return row != null && !string.IsNullOrEmpty(ChildPropertyName) && row.Row.Table.ChildRelations.Contains(ChildPropertyName)
                ? row.CreateChildView(ChildPropertyName) : null;
        }

        private void PopulateRootNodes()
        {
            if (InternalGrid == null)
                return;
            InternalGrid.RootNodes.Clear();
            InternalGrid.Nodes.Clear();
            foreach (object item in ChildItems(null) ?? new object[0])
            {
                var node = new GridTreeNode { Item = item };
                InternalGrid.RootNodes.Add(node);
                InternalGrid.Nodes.Add(node);
            }
        }

        private void OnExpandStateChanged(object sender, GridTreeNodeEventArgs e)
        {
            GridTreeNodes shown = InternalGrid?.Nodes;
            int index = shown == null ? -1 : shown.IndexOf(e.Node);
            if (index < 0)
                return;
            if (e.Action == GridTreeNodeActions.Expand)
            {
                if (e.Node.ChildNodes.Count == 0)
                    foreach (object item in ChildItems(e.Node.Item) ?? new object[0])
                        e.Node.ChildNodes.Add(new GridTreeNode { Item = item, Level = e.Node.Level + 1 });
                shown.InsertRange(index + 1, Shown(e.Node.ChildNodes));
            }
            else if (e.Action == GridTreeNodeActions.Collapse)
            {
                int end = index + 1;
                while (end < shown.Count && shown[end].Level > e.Node.Level)
                    end++;
                shown.RemoveRange(index + 1, end - index - 1);
            }
        }

        private static List<GridTreeNode> Shown(GridTreeNodes nodes)
        {
            var list = new List<GridTreeNode>();
            foreach (GridTreeNode node in nodes)
            {
                list.Add(node);
                if (node.IsExpanded)
                    list.AddRange(Shown(node.ChildNodes));
            }
            return list;
        }
    }
}
