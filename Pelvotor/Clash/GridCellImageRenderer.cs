/*
 * Renders a grid cell whose value is a BitmapImage, drawing it at its own size and centered in the
 * cell; subclasses reuse RenderImage with other images.
 */
namespace Autodesk.Pelvotor.Clash
{
    using Syncfusion.Windows.Controls.Cells;
    using Syncfusion.Windows.Controls.Grid;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public class GridCellImageRenderer : GridCellRendererBase
    {
        protected override void OnRender(DrawingContext dc, RenderCellArgs rca, GridRenderStyleInfo style)
        {
            BitmapImage img = style.CellValue as BitmapImage;
            if (img == null)
                return;
            RenderImage(dc, img, rca, style);
        }

        protected void RenderImage(DrawingContext dc, ImageSource image, RenderCellArgs rca, GridRenderStyleInfo style)
        {
            var rect = new Rect(rca.CellRect.X, rca.CellRect.Y, image.Width, image.Height);
            // Centers only when the cell is larger: a 40-wide cell and a 16-wide image give an
            // offset of 12, while a wider image starts at the cell's left edge.
            rect.X = rect.X + (rca.CellRect.Width > rect.Width ? (rca.CellRect.Width - rect.Width) / 2 : 0);
            rect.Y = rect.Y + (rca.CellRect.Height > rect.Height ? (rca.CellRect.Height - rect.Height) / 2 : 0);
            dc.DrawImage(image, rect);
        }

    }
}
