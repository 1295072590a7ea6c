// Stand-in for the Syncfusion WPF GridTreeControl family (Syncfusion.Windows.Controls.Grid and the
// cells/scroll namespaces it uses) and IVirtualTree. WPF does not run here: the members the program
// calls are present, keep what is set on them, and the inner grid answers from its node list.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.Windows.Controls.Cells;
using Syncfusion.Windows.Controls.Scroll;

namespace Syncfusion.Windows.Controls
{
    internal static class ControlsNamespace
    {
    }
}

namespace Syncfusion.Windows.Tools.Controls
{
    public interface IVirtualTree
    {
    }
}

namespace Syncfusion.Windows.Controls.Cells
{
    public partial struct RowColumnIndex
    {
        public static readonly RowColumnIndex Empty = new RowColumnIndex(int.MinValue, int.MinValue);

        public RowColumnIndex(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }

        public bool IsEmpty
        {
            get { return RowIndex == int.MinValue && ColumnIndex == int.MinValue; }
        }
    }

    public struct CellSpanInfo
    {
        public CellSpanInfo(int top, int left, int bottom, int right)
        {
            Top = top;
            Left = left;
            Bottom = bottom;
            Right = right;
        }

        public int Top { get; }
        public int Left { get; }
        public int Bottom { get; }
        public int Right { get; }
    }
}

namespace Syncfusion.Windows.Controls.Scroll
{
    public enum ScrollAxisRegion
    {
        Header,
        Body,
        Footer
    }

    public class MouseControllerEventArgs : EventArgs
    {
        public MouseControllerEventArgs(MouseButtonEventArgs args, bool handled, MouseButton changedButton, int clickCount, Point location, int delta)
        {
            Args = args;
            Handled = handled;
            ChangedButton = changedButton;
            ClickCount = clickCount;
            Location = location;
            Delta = delta;
        }

        public MouseButtonEventArgs Args { get; }
        public bool Handled { get; set; }
        public MouseButton ChangedButton { get; }
        public int ClickCount { get; }
        public Point Location { get; }
        public int Delta { get; }
    }

    public partial class MouseControllerDispatcher
    {
        /// <summary>
        /// Does nothing in this stub; the real dispatcher ends any mouse mode in progress.
        /// </summary>
        public void CancelMode()
        {
        }
    }

    public partial class ScrollAxis
    {
        public double ViewSize { get; set; }
        public int LastBodyVisibleLineIndex { get; set; }
        public int ScrollLineIndex { get; set; }
    }
}

namespace Syncfusion.Windows.Controls.Grid
{
    public static partial class VisualExtensions
    {
        /// <summary>The nearest visual ancestor of the given type, or null.</summary>
        public static T GetVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject parent = element == null ? null : System.Windows.Media.VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
            return parent as T;
        }
    }

    public enum GridTreeNodeActions
    {
        Select,
        Unselect,
        Expand,
        Collapse
    }

    public enum GridTreeRowType
    {
        Regular,
        HeaderRow,
        FooterRow,
        OuterSeperator
    }

    public enum GridTreeExpandGlyph
    {
        Auto,
        PlusMinus,
        CircledPlusMinus,
        TriangleGlyph,
        Glyph2,
        FlatExpandGlyph,
        RoundedProgressGlyph
    }

    public enum GridCellActivateAction
    {
        None,
        ClickOnCell,
        DblClickOnCell,
        SelectCellOnMouseUpAndActivateCurrentCellOnF2 = 4
    }

    [Flags]
    public enum GridSetCurrentCellOptions
    {
        None = 0
    }

    public class GridActivateCurrentCellOptions
    {
        public bool IsActivateTriggeredByMouseDownIntoUIElement { get; set; }
        public GridSetCurrentCellOptions SetCurrentCellOptions { get; set; }
    }

    public partial class GridRangeInfo
    {
        private GridRangeInfo(int top, int left, int bottom, int right)
        {
            Top = top;
            Left = left;
            Bottom = bottom;
            Right = right;
        }

        public int Top { get; }
        public int Left { get; }
        public int Bottom { get; }
        public int Right { get; }

        public static GridRangeInfo Row(int rowIndex)
        {
            return new GridRangeInfo(rowIndex, -1, rowIndex, -1);
        }

        public static GridRangeInfo Cell(int rowIndex, int columnIndex)
        {
            return new GridRangeInfo(rowIndex, columnIndex, rowIndex, columnIndex);
        }

        public static implicit operator GridRangeInfo(RowColumnIndex index)
        {
            return Cell(index.RowIndex, index.ColumnIndex);
        }
    }

    public partial class GridRangeInfoList : List<GridRangeInfo>
    {
    }

    public partial class GridModelOptions
    {
        public GridCellActivateAction ActivateCurrentCellBehavior { get; set; }
    }

    public partial class GridStyleInfo
    {
        public string CellType { get; set; }
        public GridCellRendererBase CellRenderer { get; set; }
    }

    public partial class GridModel
    {
        private readonly Dictionary<long, GridStyleInfo> m_cells = new Dictionary<long, GridStyleInfo>();

        public GridModelOptions Options { get; } = new GridModelOptions();
        public GridRangeInfoList Selections { get; } = new GridRangeInfoList();
        public bool EnableContextMenu { get; set; }
        public bool DisableEditorsContextMenu { get; set; }
        public int RowCount { get; set; }
        public int HeaderRows { get; set; }
        public int FooterRows { get; set; }

        public GridStyleInfo this[int rowIndex, int columnIndex]
        {
            get
            {
                long key = ((long)rowIndex << 32) | (uint)columnIndex;
                if (!m_cells.TryGetValue(key, out GridStyleInfo style))
                    m_cells[key] = style = new GridStyleInfo { GridModel = this, RowIndex = rowIndex, ColumnIndex = columnIndex };
                return style;
            }
        }
    }

    public partial class GridCellRendererBase
    {
    }

    public class GridCellComboBoxCellRenderer : GridCellRendererBase
    {
        public bool HasCurrentCellState { get; set; }
        public bool AllowGridToFocus { get; set; }
        public ComboBox CurrentCellUIElement { get; set; }

        /// <summary>
        /// Only reports whether an element was already set; the real renderer creates the combo box
        /// when it is missing.
        /// </summary>
        public bool EnsureCurrentCellUIElement()
        {
            return CurrentCellUIElement != null;
        }

        /// <summary>
        /// Raises nothing here; the real renderer raises the grid's cell click.
        /// </summary>
        public void RaiseGridCellClick(int rowIndex, int columnIndex, MouseControllerEventArgs e)
        {
        }
    }

    public partial class GridCurrentCell
    {
        public bool IsLocked { get; set; }
        public bool HasCurrentCell { get; set; }
        public bool IsModified { get; set; }
        public bool IsEditing { get; set; }
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }

        /// <summary>
        /// Always succeeds and only clears IsModified; the real current cell validates and commits
        /// the edit first.
        /// </summary>
        public bool ConfirmChanges()
        {
            IsModified = false;
            return true;
        }

        public void CancelEdit(bool focus)
        {
            IsEditing = false;
        }

        /// <summary>
        /// Always succeeds; the real current cell can refuse the move and return false.
        /// </summary>
        public bool MoveTo(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            HasCurrentCell = true;
            return true;
        }

        public bool MoveTo(RowColumnIndex index)
        {
            return MoveTo(index.RowIndex, index.ColumnIndex);
        }

        /// <summary>
        /// The options are ignored in this stub.
        /// </summary>
        public bool MoveTo(RowColumnIndex index, GridActivateCurrentCellOptions options)
        {
            return MoveTo(index.RowIndex, index.ColumnIndex);
        }
    }

    public partial class GridResizingColumnsEventArgs : EventArgs
    {
        public double Width { get; set; }
    }

    public delegate void GridResizingColumnsEventHandler(object sender, GridResizingColumnsEventArgs args);

    public partial class GridTreeNode
    {
        public object Item { get; set; }
        public int Level { get; set; }
        public bool IsSelected { get; set; }
        public bool IsExpanded { get; set; }
    }

    public class GridTreeNodes : List<GridTreeNode>
    {
    }

    public class GridTreeNodeEventArgs : EventArgs
    {
        public GridTreeNodeEventArgs(GridTreeNode node, GridTreeNodeActions action)
        {
            Node = node;
            Action = action;
        }

        public GridTreeNode Node { get; }
        public GridTreeNodeActions Action { get; }
    }

    public delegate void GridTreeNodeEventHandler(object sender, GridTreeNodeEventArgs e);

    public class GridTreeColumn
    {
        public string MappingName { get; set; }
    }

    /// <summary>The nodes the tree shows as selected.</summary>
    public class GridTreeSelectedNodes : ObservableCollection<GridTreeNode>
    {
        public void SetSelected(GridTreeNode node, bool selected)
        {
            node.IsSelected = selected;
            if (selected && !Contains(node))
                Add(node);
            else if (!selected)
                Remove(node);
        }
    }

    /// <summary>The grid inside a GridTreeControl; also the grid inside that one (InternalGrid.InternalGrid).</summary>
    public partial class GridTreeControlImpl : GridControlBase
    {
        public GridTreeControlImpl(GridTreeControl parent)
        {
            ParentTreeControl = parent;
        }

        public GridTreeControl ParentTreeControl { get; }
        public GridModel Model { get; } = new GridModel();
        public GridTreeNodes Nodes { get; } = new GridTreeNodes();
        public ScrollAxis ScrollColumns { get; } = new ScrollAxis();
        public List<double> ColumnWidths { get; } = new List<double>();
        public double NodeColumnWidth { get; set; } = 20;
        public GridTreeExpandGlyph ExpandGlyphType { get; set; }
        public double ExtentHeight { get; set; }
        public double ViewportHeight { get; set; }
        public double VerticalOffset { get; set; }

        private GridTreeControlImpl m_inner;

        public GridTreeControlImpl InternalGrid
        {
            get { return m_inner ?? (m_inner = new GridTreeControlImpl(ParentTreeControl) { m_inner = null }); }
        }

        public event GridResizingColumnsEventHandler ResizingColumns;

        public GridTreeNode GetNodeAtRowIndex(int rowIndex)
        {
            int index = rowIndex - Model.HeaderRows;
            return index >= 0 && index < Nodes.Count ? Nodes[index] : null;
        }

        public int GetRowIndexFromItem(object item)
        {
            int index = Nodes.FindIndex(n => Equals(n.Item, item));
            return index < 0 ? -1 : index + Model.HeaderRows;
        }

        /// <summary>
        /// Always Empty here, whatever the point; the real grid gives the cell under it.
        /// </summary>
        public RowColumnIndex PointToCellRowColumnIndex(Point point)
        {
            return RowColumnIndex.Empty;
        }

        public RowColumnIndex PointToCellRowColumnIndex(MouseEventArgs e)
        {
            return PointToCellRowColumnIndex(e.GetPosition(this));
        }

        public GridStyleInfo GetRenderStyleInfo(RowColumnIndex index)
        {
            return Model[index.RowIndex, index.ColumnIndex];
        }

        /// <summary>
        /// This and the two methods below give Rect.Empty here; the real grid computes the
        /// rectangle on screen.
        /// </summary>
        public Rect CellSpanToRect(ScrollAxisRegion rowRegion, ScrollAxisRegion columnRegion, CellSpanInfo span)
        {
            return Rect.Empty;
        }

        public Rect RangeToClippedVisibleRect(GridRangeInfo range)
        {
            return Rect.Empty;
        }

        public Rect GetClipRect(ScrollAxisRegion rowRegion, ScrollAxisRegion columnRegion)
        {
            return Rect.Empty;
        }

        /// <summary>
        /// Does nothing here; the real grid rebuilds its nodes from the items source.
        /// </summary>
        public void ReloadNodes()
        {
        }

        public void LineUp()
        {
            VerticalOffset = Math.Max(0, VerticalOffset - 1);
        }

        public void LineDown()
        {
            VerticalOffset += 1;
        }

        /// <summary>
        /// Does not scroll in this stub.
        /// </summary>
        public void ScrollInView(RowColumnIndex index)
        {
        }

        internal void OnResizingColumns(GridResizingColumnsEventArgs args)
        {
            ResizingColumns?.Invoke(this, args);
        }
    }

    /// <summary>A tree of rows bound to a hierarchy of items.</summary>
    public partial class GridTreeControl : Control
    {
        public GridTreeControlImpl InternalGrid { get; protected set; }
        public GridModel Model
        {
            get { return InternalGrid?.Model; }
        }

        public GridTreeSelectedNodes SelectedNodes { get; } = new GridTreeSelectedNodes();
        public ObservableCollection<GridTreeColumn> Columns { get; } = new ObservableCollection<GridTreeColumn>();
        public bool NotifyPropertyChanges { get; set; }
        public string ChildPropertyName { get; set; }

        public event EventHandler ModelLoaded;
        public event EventHandler NodesPopulated;
        public event GridTreeNodeEventHandler ExpandStateChanged;

        /// <summary>Makes the inner grid and tells the listeners, as the control does once its template is applied.</summary>
        public void LoadModel()
        {
            if (InternalGrid == null)
                InternalGrid = new GridTreeControlImpl(this);
            ModelLoaded?.Invoke(this, EventArgs.Empty);
            NodesPopulated?.Invoke(this, EventArgs.Empty);
        }

        public void ExpandNode(GridTreeNode node)
        {
            if (node.IsExpanded)
                return;
            node.IsExpanded = true;
            ExpandStateChanged?.Invoke(this, new GridTreeNodeEventArgs(node, GridTreeNodeActions.Expand));
        }
    }
}
