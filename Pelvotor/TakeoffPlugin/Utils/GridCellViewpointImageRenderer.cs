/*
 * Draws the same saved-viewpoint icon, centred, in every cell it renders, whatever the cell value.
 * The image is loaded once in the static constructor and shared by all instances.
 */
using Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff;
using Syncfusion.Windows.Controls.Cells;
using Syncfusion.Windows.Controls.Grid;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils {
    /// <summary>
    /// A gridlell renderer used to display the viewpoint image in the GridCell
    /// </summary>
    public class GridCellViewpointImageRenderer : GridCellImageRenderer {

        private static readonly BitmapImage SavedViewpoint;
        static GridCellViewpointImageRenderer() {
            SavedViewpoint = TakeoffSavedViewpointsManager.GetSaveidViewpointImage();
        }
        protected override void OnRender(DrawingContext dc, RenderCellArgs rca, GridRenderStyleInfo style) {
            // Ignores style.CellValue, unlike the base renderer.
            RenderImage(dc, SavedViewpoint, rca, style);
        }
    }
}
