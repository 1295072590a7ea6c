/*
 * Draws clash grid column headers. Column 0 is the indent column and is left blank. The Viewpoint
 * and CommentCount columns show a fixed icon instead of text. Every other column draws its header
 * text inside margins. The column is looked up in the ResultsTabVM that ClashDockPane resolves.
 */
namespace Autodesk.Pelvotor.Clash
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Syncfusion.Windows.Controls.Cells;
    using Syncfusion.Windows.Controls.Grid;
    using Autodesk.Pelvotor.Gui.ToolkitWrappers;
    using System;

    /// <summary>
    /// Provides column header cell renderering to include an icon indicating the
    /// appropriate column data type.
    /// </summary>
    public class ColumnHeaderGridCellRenderer : GridCellImageRenderer
    {
        /// <summary>
        /// Render the icon for the appropriate column header.
        /// </summary>
        /// <param name="dc">The DrawingContext.</param>
        /// <param name="rca">The RenderCellArgs.</param>
        /// <param name="style">The grid render style info.</param>
        protected override void OnRender(DrawingContext dc, RenderCellArgs rca,
                                         GridRenderStyleInfo style)
        {
            // view issues - we've hit the indent column.
            if (rca.ColumnIndex == 0)
            {
                // The indent column has no entry in DisplayColumns, so nothing is drawn.
                return;
            }

            // other columns.
            GridTreeColumn column = ClashDockPane.Resolve<ResultsTabVM>().DisplayColumns[rca.ColumnIndex - 1];
            // DisplayColumns starts at the first data column, so grid column 3 reads
            // DisplayColumns[2]; that column's MappingName then picks an icon or text.
            if (column.MappingName == "Viewpoint")
            {
                ImageColumn("pack://application:,,,/Pelvotor.Clash.Plugin;component/Resources/Images/Clash_SavedViewpoint_16.png", dc, rca, style);
            }
            else
                if (column.MappingName == "CommentCount")
                {
                    ImageColumn("pack://application:,,,/Pelvotor.Clash.Plugin;component/Resources/Images/clash_comment.png", dc, rca, style);
                }
                else
                {
                    // The margins start from the style's text margins. They are adjusted for an
                    // image or for error info, then taken off the cell rect together with the
                    // borders to give the text area.
                    Thickness t = style.TextMargins.ToThickness();

                    if (style.HasImageIndex)
                    {
                        t = style.AdjustImageWidthAndHeightToMargin(t,
                                                                    rca.CellRect.Size);
                    }
                    else
                    {
                        t = style.ErrorInfo.AdjustErrorInfoMargin(t,
                           style.GridControl,
                           style.CellRowColumnIndex);
                    }
                    Rect rectCellArea = rca.SubtractBorderMargins(rca.CellRect, t);

                    string ptext = GetControlText(style);

                    GridTextBoxPaint.DrawText(dc,
                                               rectCellArea,
                                               ptext, style);
                }

        }

        /// <summary>
        /// Each call loads a new bitmap from the pack URI; freezing makes it unmodifiable before
        /// RenderImage draws it into the cell.
        /// </summary>
        private void ImageColumn(string imageUri, DrawingContext dc, RenderCellArgs rca, GridRenderStyleInfo style)
        {
            BitmapImage source = new BitmapImage();
            source.BeginInit();
            source.UriSource = new Uri(imageUri);
            source.EndInit();
            source.Freeze();

            RenderImage(dc, source, rca, style);
        }
    }
}
