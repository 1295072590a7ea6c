/*
 * Draws one of two icons in a grid cell, chosen by whether the issue the cell points to has a
 * saved viewpoint, using the centering logic inherited from GridCellImageRenderer.
 */
namespace Autodesk.Pelvotor.Clash
{
    using Syncfusion.Windows.Controls.Cells;
    using Syncfusion.Windows.Controls.Grid;

    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public class GridCellViewpointImageRenderer : GridCellImageRenderer
    {
        private static readonly BitmapImage SavedViewpoint;
        private static readonly BitmapImage NoSavedViewpoint;

        /// <summary>
        /// Loads both icons once for all instances; Freeze makes them read-only so they can be
        /// shared across renderers and threads.
        /// </summary>
        static GridCellViewpointImageRenderer()
        {
            SavedViewpoint = new BitmapImage();
            SavedViewpoint.BeginInit();
            SavedViewpoint.UriSource = new Uri("pack://application:,,,/Pelvotor.Clash.Plugin;component/Resources/Images/Clash_SavedViewpoint_16.png");
            SavedViewpoint.EndInit();
            SavedViewpoint.Freeze();

            NoSavedViewpoint = new BitmapImage();
            NoSavedViewpoint.BeginInit();
            NoSavedViewpoint.UriSource = new Uri("pack://application:,,,/Pelvotor.Clash.Plugin;component/Resources/Images/Clash_NoSavedViewpoint_16.png");
            NoSavedViewpoint.EndInit();
            NoSavedViewpoint.Freeze();
        }

        protected override void OnRender(DrawingContext dc, RenderCellArgs rca, GridRenderStyleInfo style)
        {
            ClashIssueVM issue = null;

            // The cell's Tag must be a ClashIssueVMPointer whose Item1 is the issue; any other tag
            // leaves issue null.
            var pointer = style.Tag as ClashIssueVMPointer;
            if (pointer != null)
            {
                issue = pointer.Item1;
            }

            if (issue != null && issue.HasViewpoint)
            {
                RenderImage(dc, SavedViewpoint, rca, style);
            }
            else
            {
                // Missing pointers and issues without a viewpoint both get the no-viewpoint icon,
                // so every cell draws something, unlike the base class.
                RenderImage(dc, NoSavedViewpoint, rca, style);
            }
        }
    }
}
