// Stand-in for the parts of Syncfusion's WPF grid (Syncfusion.Windows.Controls.Grid, Syncfusion.Windows.ComponentModel)
// that the GridTreeControl shares with the GridDataControl, as the takeoff trees (013) use them: the grid model's
// clipboard events, cell models, table style, selected ranges and options; a cell's style info; the current
// cell's edit state; the cell event args (key, click, query cell info). Paid library, not served. Called members
// only; WPF does not run here, so nothing is drawn: what is set is kept.
// Merge note: the same types and members as stubs/Syncfusion/GridBase.9a.cs (written at the same time, which holds
// them all): delete this file when both are in. What the trees need beyond it is in GridTreeBase.9b.cs.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Syncfusion.Windows.ComponentModel;
using Syncfusion.Windows.Controls.Cells;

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
}

namespace Syncfusion.Windows.Controls.Grid
{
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

        public GridCellKeyEventArgs(KeyEventArgs keyEventArgs)
        {
            KeyEventArgs = keyEventArgs;
            Key = keyEventArgs.Key;
        }

        /// <summary>The key event the grid got.</summary>
        public KeyEventArgs KeyEventArgs { get; }
        public Key Key { get; }
    }

    public delegate void GridCellKeyEventHandler(object sender, GridCellKeyEventArgs e);

    public delegate void GridRoutedEventHandler(object sender, SyncfusionRoutedEventArgs e);

    public delegate void GridCancelRoutedEventHandler(object sender, SyncfusionCancelRoutedEventArgs e);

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
        public bool ReadOnly { get; set; }
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public GridFontInfo Font { get; } = new GridFontInfo();
        public GridCommentStyleInfo GridCommentStyleInfo { get; set; }
        public bool ShowTooltip { get; set; }
        public object ToolTip { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
    }

    /// <summary>The cell a cell template binds to: its style.</summary>
    public class GridCellBoundWrapper
    {
        public GridStyleInfo Style { get; set; }
        public object Value { get; set; }
    }

    /// <summary>The cell models of a grid by cell type.</summary>
    public class GridCellModelCollection : Dictionary<string, GridCellModelBase>
    {
    }

    /// <summary>The model of a cell type: it makes the renderer of its cells.</summary>
    public abstract class GridCellModelBase
    {
        public GridModel GridModel { get; set; }

        public abstract GridCellRendererBase CreateRenderer();
    }

    public class GridCellModel<T> : GridCellModelBase where T : GridCellRendererBase, new()
    {
        public override GridCellRendererBase CreateRenderer()
        {
            return new T();
        }
    }

    public partial class GridCellRendererBase
    {
        public UIElement CurrentCellUIElement { get; set; }
    }

    public partial class GridModel
    {
        public GridCellModelCollection CellModels { get; } = new GridCellModelCollection();

        public event GridCutPasteEventHandler ClipboardCanCut;
        public event GridCutPasteEventHandler ClipboardCanCopy;
        public event GridCutPasteEventHandler ClipboardCanPaste;
        public event GridCutPasteEventHandler ClipboardCut;
        public event GridCutPasteEventHandler ClipboardCopy;
        public event GridCutPasteEventHandler ClipboardPaste;
    }

    public partial class GridModelOptions
    {
        public bool ExcelLikeSelection { get; set; }
        public bool ExcelLikeFreezePane { get; set; }
        public Brush HighlightSelectionBackground { get; set; }
        public Brush HighlightSelectionForeground { get; set; }
        public Brush CurrentCellBorder { get; set; }
        public double CurrentCellBorderWidth { get; set; }
    }

    public partial class GridCurrentCell
    {
        public RowColumnIndex CellRowColumnIndex
        {
            get { return new RowColumnIndex(RowIndex, ColumnIndex); }
        }

        public GridCellRendererBase Renderer { get; set; }
        public bool IsInBeginEdit { get; private set; }
        public bool IsInEndEdit { get; private set; }

        public bool EndEdit()
        {
            IsInEndEdit = true;
            IsEditing = false;
            IsModified = false;
            IsInEndEdit = false;
            return true;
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
    }
}
