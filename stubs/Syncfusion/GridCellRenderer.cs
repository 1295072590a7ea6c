// Stand-in for Syncfusion's grid cell rendering (Syncfusion.Windows.Controls.Grid/Cells): the OnRender hook a
// cell renderer overrides, the cell's rectangle and its style's value. WPF does not run here: nothing renders.
using System.Windows;
using System.Windows.Media;
using Syncfusion.Windows.Controls.Cells;

namespace Syncfusion.Windows.Controls.Grid
{
    public partial class GridCellRendererBase
    {
        protected virtual void OnRender(DrawingContext dc, RenderCellArgs rca, GridRenderStyleInfo style)
        {
        }
    }

    public class GridRenderStyleInfo
    {
        public object CellValue { get; set; }
    }
}

namespace Syncfusion.Windows.Controls.Cells
{
    public class RenderCellArgs
    {
        public Rect CellRect { get; set; }
    }
}
