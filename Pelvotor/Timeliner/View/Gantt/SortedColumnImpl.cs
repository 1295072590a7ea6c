/*
 * Holds one column's sort flags and draws the sort arrow into its header. While IsSorted is true
 * it reserves a 20-pixel strip at the header's right, fills a dark gray triangle centred in that
 * strip, pointing up for ascending and down for descending, and returns header bounds shrunk by
 * the strip; while unsorted it draws nothing and reserves no width.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    #region SortedColumnImpl

    // common processing for "sortable" columns
    internal class SortedColumnImpl
    {
        internal SortedColumnImpl()
        {
            IsSorted = false;
            IsAscending = false;
        }

        internal Rectangle AdditionalPaintHeader(Graphics g, Rectangle bounds, Brush foreground, Brush background, bool rightToLeft)
        {
            Rectangle newBounds = bounds;

            if (IsSorted)
            {
                // Example: a header at X 100 and width 150 gives offsetX 230, so the triangle is
                // centred at X 240 at the header's vertical middle, with corners 5 pixels out each
                // way, spanning X 235 to 245.
                int offsetX = bounds.X + bounds.Width - AdditionalWidth;
                int offsetY = bounds.Y;

                Point[] pts = null;
                if (IsAscending)
                {
                    pts = new Point[] {
                        new Point(offsetX + m_half_pixels_bounds_width - m_half_pixels_triangle, offsetY + bounds.Height / 2 + m_half_pixels_triangle),
                        new Point(offsetX + m_half_pixels_bounds_width + m_half_pixels_triangle, offsetY + bounds.Height / 2 + m_half_pixels_triangle),
                        new Point(offsetX + m_half_pixels_bounds_width, offsetY + bounds.Height / 2 - m_half_pixels_triangle)
                    };
                }
                else
                {
                    pts = new Point[] {
                        new Point(offsetX + m_half_pixels_bounds_width - m_half_pixels_triangle, offsetY + bounds.Height / 2 - m_half_pixels_triangle),
                        new Point(offsetX + m_half_pixels_bounds_width + m_half_pixels_triangle, offsetY + bounds.Height / 2 - m_half_pixels_triangle),
                        new Point(offsetX + m_half_pixels_bounds_width, offsetY + bounds.Height / 2 + m_half_pixels_triangle)
                    };
                }

                // Start, line, then line with close-subpath makes a single closed three-point
                // figure.
                byte[] b = {
                              (byte) PathPointType.Start, (byte) PathPointType.Line, (byte) (PathPointType.Line | PathPointType.CloseSubpath)
                          };

                GraphicsPath path = new GraphicsPath(pts, b);
                // This leaves the caller's Graphics in HighQuality smoothing for the rest of the
                // header paint.
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.FillPath(Brushes.DarkGray, path);

                newBounds.Width -= AdditionalWidth;
            }
            return newBounds;
        }

        internal int AdditionalWidth
        {
            get
            {
                return IsSorted ? 2 * m_half_pixels_bounds_width : 0;
            }
        }

        internal bool IsSorted { get; set; }
        internal bool IsAscending { get; set; }

        // sort triangle const
        const int m_half_pixels_triangle = 5;
        const int m_half_pixels_bounds_width = 10;
    }
    #endregion
}
