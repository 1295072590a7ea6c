using Syncfusion.Windows.Controls.Cells;
using Syncfusion.Windows.Controls.Grid;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils {
    
    /// <summary>
    /// A common renderer for GridCell renders an image at center
    /// </summary>
    public class GridCellImageRenderer : GridCellRendererBase {
        /// <summary>
        /// RenderImage reads the image size, so a cell value that is not a BitmapImage draws
        /// nothing.
        /// </summary>
        protected override void OnRender(DrawingContext dc, RenderCellArgs rca, GridRenderStyleInfo style) {
            BitmapImage image = style.CellValue as BitmapImage;
            if (image == null)
                return;
            RenderImage(dc, image, rca, style);
        }
        /// <summary>
        /// Render an image as center 
        /// </summary>
        protected void RenderImage(DrawingContext dc, ImageSource image, RenderCellArgs rca, GridRenderStyleInfo style) {
            //Set the render rect of the gridCell to draw the image
            Rect renderRect = new Rect(rca.CellRect.X, rca.CellRect.Y, image.Width, image.Height);
            //Align the image drawing visual to the center as image is not the visual which belongs to the gridcell set the image position as following
            renderRect.X += rca.CellRect.Width > renderRect.Width ? (rca.CellRect.Width - renderRect.Width) / 2 : 0;
            // Centres only along an axis where the cell is larger than the image. For example, a
            // 40-wide cell with a 16-wide image gives an X offset of 12. A larger image stays at
            // the cell's top-left corner at full size.
            renderRect.Y += rca.CellRect.Height > renderRect.Height ? (rca.CellRect.Height - renderRect.Height) / 2 : 0;
            dc.DrawImage(image, renderRect);
        }

    }
}
