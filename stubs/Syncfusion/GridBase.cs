// Stand-in for the parts of Syncfusion's WPF grid (Syncfusion.Windows.Controls.Grid/Cells/Scroll and
// Syncfusion.Windows.ComponentModel) that the GridDataControl and the GridTreeControl share: the grid model's
// cell models, clipboard and query events, style info, current cell, ranges, cell renderers and event args.
// Paid library, not served. Called members only; WPF does not run here, so nothing is drawn: what is set is kept.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Syncfusion.Windows.ComponentModel;
using Syncfusion.Windows.Controls.Cells;
using Syncfusion.Windows.Controls.Scroll;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Controls.Grid")]

namespace Syncfusion.Windows.ComponentModel
{
    public class SyncfusionHandledEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}

namespace Syncfusion.Windows.Controls.Cells
{
    public partial struct RowColumnIndex
    {
        public static bool operator ==(RowColumnIndex a, RowColumnIndex b)
        {
            return a.RowIndex == b.RowIndex && a.ColumnIndex == b.ColumnIndex;
        }

        public static bool operator !=(RowColumnIndex a, RowColumnIndex b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is RowColumnIndex other && this == other;
        }

        public override int GetHashCode()
        {
            return RowIndex * 397 ^ ColumnIndex;
        }
    }

    public class ArrangeCellArgs
    {
        public Rect CellRect { get; set; }
    }
}

namespace Syncfusion.Windows.Controls.Scroll
{
    /// <summary>A mouse controller of the grid, found by its name.</summary>
    public interface IMouseController
    {
        string Name { get; }
    }

    /// <summary>Hidden state of a grid's lines.</summary>
    public interface ILineSizeHost
    {
        bool GetHidden(int index, out int repeatValueCount);
    }

    public partial class MouseControllerDispatcher
    {
        public List<IMouseController> Controllers { get; } = new List<IMouseController>();

        public IMouseController Find(string name)
        {
            return Controllers.Find(c => c.Name == name);
        }

        public void Remove(IMouseController controller)
        {
            Controllers.Remove(controller);
        }
    }

    public partial class ScrollAxis
    {
        /// <summary>Scrolls so that the line is in view.</summary>
        public void ScrollInView(int lineIndex)
        {
            if (lineIndex < ScrollLineIndex || lineIndex > LastBodyVisibleLineIndex)
            {
                LastBodyVisibleLineIndex += lineIndex - ScrollLineIndex;
                ScrollLineIndex = lineIndex;
            }
        }
    }
}

namespace Syncfusion.Windows.Controls.Grid
{
    using Syncfusion.Windows.Controls.Scroll;

    public static partial class VisualExtensions
    {
        /// <summary>The first visual descendant of the given type (the element itself included), or null.</summary>
        public static T FindElementOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
                return null;
            if (element is T found)
                return found;
            int count = element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(element) : 0;
            for (int i = 0; i < count; i++)
            {
                T child = VisualTreeHelper.GetChild(element, i).FindElementOfType<T>();
                if (child != null)
                    return child;
            }
            return (element as ContentControl)?.Content is DependencyObject content ? content.FindElementOfType<T>() : null;
        }
    }

    public partial class GridRangeInfoList
    {
        public void Clear(bool notify)
        {
            Clear();
        }
    }

    public partial class GridRangeInfo
    {
        public static GridRangeInfo Col(int columnIndex)
        {
            return new GridRangeInfo(-1, columnIndex, -1, columnIndex);
        }

        public int Width
        {
            get { return Right - Left + 1; }
        }

        public int Height
        {
            get { return Bottom - Top + 1; }
        }

        /// <summary>Whole rows or columns (the -1 side) made into cells within the given bounds.</summary>
        public GridRangeInfo ExpandRange(int top, int left, int bottom, int right)
        {
            return new GridRangeInfo(
                Top < 0 ? top : Top,
                Left < 0 ? left : Left,
                Bottom < 0 ? bottom : Bottom,
                Right < 0 ? right : Right);
        }

        public bool GetFirstCell(out int rowIndex, out int columnIndex)
        {
            rowIndex = Top;
            columnIndex = Left;
            return Width >= 1 && Height >= 1;
        }

        /// <summary>The cell after (rowIndex, columnIndex), row by row.</summary>
        public bool GetNextCell(ref int rowIndex, ref int columnIndex)
        {
            if (columnIndex < Right)
            {
                columnIndex++;
                return true;
            }
            if (rowIndex < Bottom)
            {
                rowIndex++;
                columnIndex = Left;
                return true;
            }
            return false;
        }
    }

    public partial class GridModelOptions
    {
        public bool ExcelLikeSelection { get; set; }
        public bool ExcelLikeFreezePane { get; set; }
        public Brush HighlightSelectionBackground { get; set; }
        public Brush HighlightSelectionForeground { get; set; }
        public double CurrentCellBorderWidth { get; set; }
        public Brush CurrentCellBorder { get; set; }
    }

    public class GridFontInfo
    {
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public TextDecorationCollection TextDecorations { get; set; }
    }

    /// <summary>The comment marks of a cell's corners and their texts.</summary>
    public class GridCommentStyleInfo
    {
        public Brush TopLeftCommentBrush { get; set; }
        public object TopLeftComment { get; set; }
        public Brush TopRightCommentBrush { get; set; }
        public object TopRightComment { get; set; }
    }

    public partial class GridStyleInfo
    {
        public GridModel GridModel { get; set; }
        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }
        public bool Enabled { get; set; } = true;
        public bool ReadOnly { get; set; }
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public GridFontInfo Font { get; } = new GridFontInfo();
        public GridCommentStyleInfo GridCommentStyleInfo { get; set; }
        public bool ShowTooltip { get; set; }
        public object ToolTip { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public object CellItemTemplateKey { get; set; }
    }

    /// <summary>The cell models of a grid by cell type.</summary>
    public class GridCellModelCollection : Dictionary<string, GridCellModelBase>
    {
    }

    public class GridCutPasteEventArgs : SyncfusionHandledEventArgs
    {
    }

    public delegate void GridCutPasteEventHandler(object sender, GridCutPasteEventArgs e);

    public class GridQueryCellInfoEventArgs : SyncfusionHandledEventArgs
    {
        public GridQueryCellInfoEventArgs(RowColumnIndex cell, GridStyleInfo style)
        {
            Cell = cell;
            Style = style;
        }

        public RowColumnIndex Cell { get; }
        public GridStyleInfo Style { get; }
    }

    public delegate void GridQueryCellInfoEventHandler(object sender, GridQueryCellInfoEventArgs e);

    public class GridSelectionChangedEventArgs : SyncfusionHandledEventArgs
    {
        public GridSelectionChangedEventArgs(GridRangeInfo range)
        {
            Range = range;
        }

        public GridRangeInfo Range { get; }
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    public partial class GridModel
    {
        public GridCellModelCollection CellModels { get; } = new GridCellModelCollection();
        public int ColumnCount { get; set; }

        /// <summary>The grid controls that show this model.</summary>
        public List<GridControlBase> Views { get; } = new List<GridControlBase>();

        public event GridCutPasteEventHandler ClipboardCanCut;
        public event GridCutPasteEventHandler ClipboardCanCopy;
        public event GridCutPasteEventHandler ClipboardCanPaste;
        public event GridCutPasteEventHandler ClipboardCut;
        public event GridCutPasteEventHandler ClipboardCopy;
        public event GridCutPasteEventHandler ClipboardPaste;
        public event GridSelectionChangedEventHandler SelectionChanged;
        public event GridQueryCellInfoEventHandler QueryCellInfo;

        protected internal void RaiseSelectionChanged(GridSelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        protected internal void RaiseQueryCellInfo(GridQueryCellInfoEventArgs e)
        {
            QueryCellInfo?.Invoke(this, e);
        }
    }

    public partial class GridCurrentCell
    {
        public GridCellRendererBase Renderer { get; set; }
        public bool IsInBeginEdit { get; private set; }
        public bool IsInEndEdit { get; private set; }
        public bool IsInMoveTo { get; private set; }

        public RowColumnIndex CellRowColumnIndex
        {
            get { return new RowColumnIndex(RowIndex, ColumnIndex); }
        }

        /// <summary>
        /// In this stub BeginEdit only sets the editing flags. No renderer is asked and no
        /// start-editing event is raised, unlike Syncfusion, where a handler of that event can
        /// cancel the edit.
        /// </summary>
        public bool BeginEdit()
        {
            if (!HasCurrentCell)
                return false;
            IsInBeginEdit = true;
            IsEditing = true;
            IsInBeginEdit = false;
            return true;
        }

        public bool EndEdit()
        {
            IsInEndEdit = true;
            IsEditing = false;
            IsModified = false;
            IsInEndEdit = false;
            return true;
        }

        public void CancelEdit()
        {
            CancelEdit(false);
        }

        public bool Activate(int rowIndex, int columnIndex)
        {
            return MoveTo(rowIndex, columnIndex);
        }

        public bool Deactivate()
        {
            return Deactivate(false);
        }

        public bool Deactivate(bool discardChanges)
        {
            if (IsEditing && !discardChanges)
                EndEdit();
            IsEditing = false;
            HasCurrentCell = false;
            return true;
        }

        public bool MoveRight()
        {
            return HasCurrentCell && MoveTo(RowIndex, ColumnIndex + 1);
        }

        /// <summary>
        /// Refresh does nothing in this stub, while Syncfusion redraws the current cell.
        /// </summary>
        public void Refresh()
        {
        }
    }

    /// <summary>A cell's element in the grid.</summary>
    public class GridCell : ContentControl
    {
    }

    /// <summary>A grid control: its model, current cell, scrolling and cell invalidation.</summary>
    public class GridControlBase : Control
    {
        public static readonly DependencyProperty IgnoreChangedEventProperty = DependencyProperty.RegisterAttached(
            "IgnoreChangedEvent", typeof(bool), typeof(GridControlBase), new PropertyMetadata(false));

        public static bool GetIgnoreChangedEvent(DependencyObject obj)
        {
            return obj != null && (bool)obj.GetValue(IgnoreChangedEventProperty);
        }

        public GridCurrentCell CurrentCell { get; } = new GridCurrentCell();
        public MouseControllerDispatcher MouseControllerDispatcher { get; } = new MouseControllerDispatcher();
        public ScrollAxis ScrollRows { get; } = new ScrollAxis();
        public ScrollViewer ScrollOwner { get; set; } = new ScrollViewer();

        public event GridCellCommentOpeningEventHandler CellCommentOpening;

        /// <summary>No layout runs here: no point is over a cell.</summary>
        public RowColumnIndex PointToCellRowColumnIndexOutsideCells(Point point, bool allowOutsideLines)
        {
            return RowColumnIndex.Empty;
        }

        public void InvalidateCells()
        {
            InvalidateVisual();
        }

        /// <summary>
        /// The index is ignored and the whole control is invalidated, where Syncfusion invalidates
        /// only the given cell.
        /// </summary>
        public void InvalidateCell(RowColumnIndex index)
        {
            InvalidateVisual();
        }

        public void InvalidateVisual(bool invalidateCells)
        {
            InvalidateVisual();
        }
    }

    public class GridCellCommentOpeningEventArgs : SyncfusionHandledEventArgs
    {
        public GridCellCommentOpeningEventArgs(RowColumnIndex cell, string corner, ContentControl popup)
        {
            Cell = cell;
            Corner = corner;
            Popup = popup;
        }

        public RowColumnIndex Cell { get; }
        public string Corner { get; }
        public ContentControl Popup { get; }
    }

    public delegate void GridCellCommentOpeningEventHandler(object sender, GridCellCommentOpeningEventArgs e);

    public enum GridQueryBounds
    {
        Width,
        Height
    }

    /// <summary>The model of a cell type: it measures cells and makes their renderer.</summary>
    public abstract class GridCellModelBase
    {
        public GridModel GridModel { get; set; }

        /// <summary>
        /// This stub always gives an empty size, while Syncfusion measures the cell's content, so
        /// code that sizes rows or columns from it gets zero here.
        /// </summary>
        public virtual Size CalculatePreferredCellSize(int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
        {
            return new Size();
        }
    }

    public class GridCellModel<T> : GridCellModelBase where T : GridCellRendererBase, new()
    {
    }

    public partial class GridCellRendererBase
    {
        public UIElement CurrentCellUIElement { get; set; }
        public bool AllowCancelMouseCapture { get; set; } = true;
        public GridControlBase GridControl { get; set; }

        public GridCurrentCell CurrentCell
        {
            get { return GridControl?.CurrentCell; }
        }

        public bool IsCurrentCell(UIElement element)
        {
            return element != null && CurrentCellUIElement != null &&
                   (element == CurrentCellUIElement || CurrentCellUIElement.IsAncestorOf(element));
        }

        public void NotifyCurrentCellChanging()
        {
            if (CurrentCell != null)
                CurrentCell.IsModified = true;
        }

        protected virtual void OnGridPreviewTextInput(TextCompositionEventArgs e)
        {
        }

        protected virtual void OnEditingComplete()
        {
        }
    }

    /// <summary>A renderer that shows a cell through an element of type T.</summary>
    public class GridVirtualizingCellRendererBase<T> : GridCellRendererBase where T : FrameworkElement
    {
        public virtual void CreateRendererElement(T uiElement, GridRenderStyleInfo style)
        {
        }

        protected virtual void ArrangeUIElement(ArrangeCellArgs aca, T uiElement, GridRenderStyleInfo style)
        {
        }

        protected virtual void OnWireUIElement(T uiElement)
        {
        }

        protected virtual void OnUnwireUIElement(T uiElement)
        {
        }
    }

    public class GridCellDataBoundTemplateRenderer : GridVirtualizingCellRendererBase<GridCell>
    {
    }

    public class GridCellHyperlinkCellRenderer : GridVirtualizingCellRendererBase<ContentControl>
    {
    }

    /// <summary>A bound cell, with its style.</summary>
    public class GridCellBoundWrapper
    {
        public GridStyleInfo Style { get; set; }
    }

    public class GridCellClickEventArgs : SyncfusionRoutedEventArgs
    {
        public GridCellClickEventArgs(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public int RowIndex { get; }
        public int ColumnIndex { get; }
    }

    public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);

    public class GridCellKeyEventArgs : SyncfusionCancelRoutedEventArgs
    {
        public GridCellKeyEventArgs(Key key)
        {
            Key = key;
        }

        public GridCellKeyEventArgs(KeyEventArgs keyEventArgs) : this(keyEventArgs.Key)
        {
            KeyEventArgs = keyEventArgs;
        }

        public Key Key { get; }
        public KeyEventArgs KeyEventArgs { get; }
    }

    public delegate void GridCellKeyEventHandler(object sender, GridCellKeyEventArgs e);

    public delegate void GridRoutedEventHandler(object sender, SyncfusionRoutedEventArgs e);

    public delegate void GridCancelRoutedEventHandler(object sender, SyncfusionCancelRoutedEventArgs e);

    public class GridCurrentCellDeactivatedEventArgs : SyncfusionRoutedEventArgs
    {
        public GridCurrentCellDeactivatedEventArgs(RowColumnIndex cell)
        {
            Cell = cell;
        }

        public RowColumnIndex Cell { get; }
    }

    public delegate void GridCurrentCellDeactivatedEventHandler(object sender, GridCurrentCellDeactivatedEventArgs e);

    public class GridCurrentCellMovingEventArgs : SyncfusionCancelRoutedEventArgs
    {
        public GridCurrentCellMovingEventArgs(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public int RowIndex { get; }
        public int ColumnIndex { get; }
    }

    public delegate void GridCurrentCellMovingEventHandler(object sender, GridCurrentCellMovingEventArgs e);

    public class GridCurrentCellLoadedEventArgs : SyncfusionRoutedEventArgs
    {
    }

    public delegate void GridCurrentCellLoadedEventHandler(object sender, GridCurrentCellLoadedEventArgs e);
}
