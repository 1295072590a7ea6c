// Stand-in for the parts of Syncfusion's WPF grid (Syncfusion.Windows.Controls.Grid) that the takeoff trees (013)
// use beyond the base shared with the GridDataControl (GridBase.cs): the lines around a cell,
// the grid model's table style and selected ranges, the current cell's cancel/move state and its BeginEdit with
// focus. Paid library, not served. WPF does not run here: what is set is kept.
using System.Windows.Media;

namespace Syncfusion.Windows.Controls.Grid
{
    /// <summary>The lines drawn around a cell.</summary>
    public class GridBordersInfo
    {
        public Pen Top { get; set; }
        public Pen Bottom { get; set; }
        public Pen Left { get; set; }
        public Pen Right { get; set; }
    }

    public partial class GridStyleInfo
    {
        public GridBordersInfo Borders { get; } = new GridBordersInfo();
    }

    public partial class GridModel
    {
        /// <summary>The style every cell starts from.</summary>
        public GridStyleInfo TableStyle { get; } = new GridStyleInfo();

        /// <summary>The selected ranges: the same list as <see cref="Selections"/>.</summary>
        public GridRangeInfoList SelectedRanges
        {
            get { return Selections; }
        }
    }

    public partial class GridModelOptions
    {
        public bool ExcelLikeCurrentCell { get; set; }
    }

    public partial class GridCurrentCell
    {
        public bool IsInCancelEdit { get; private set; }
        public bool IsInMove { get; private set; }

        public bool BeginEdit(bool focusCellUIElement)
        {
            return BeginEdit();
        }
    }
}
