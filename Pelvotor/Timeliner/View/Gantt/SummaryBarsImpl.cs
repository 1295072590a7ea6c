/*
 * Splits a summary row into two stacked lanes so that actual and planned bars and their symbols
 * can share one row. SummaryPvABar shrinks the base bar's bounds to a quarter of the row height,
 * placing the actual lane at the top and the planned lane half the row height lower.
 * SummaryPvASymbol halves its symbol rectangle the same way, draws a downward pentagon itself and
 * hands other shapes to the base BarSymbol, and computes its bounds through the same odd-sizing
 * and halving steps as Paint.
 */
using System.Drawing;
using ILOG.Views.Gantt.Windows.Forms;
using ILOG.Views.Windows.Forms;
using System;
using System.Drawing.Drawing2D;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    #region SummaryBarsImpl
    internal class SummaryPvABar : ActivityBar
    {
        public enum DisplayType : int
        {
            eACTUAL = 0,
            ePLANNED = 1
        }

        readonly SummaryPvABar.DisplayType m_display_type;

        #region constructor
        public SummaryPvABar(SummaryPvABar.DisplayType display_type)
        {
            m_display_type = display_type;
        }
        #endregion

        #region ActivityBar overrides

        #region GetBounds
        public override RectangleF GetBounds(Graphics g, object obj, RectangleF bounds)
        {
            var new_bounds = base.GetBounds(g, obj, bounds);
            var orig_y = new_bounds.Y;
            // Holds a quarter of the input height. Example: height 40 gives half_height 10 and gap
            // 10, so the actual lane covers Y+0 to 10 of the base bounds and the planned lane Y+20
            // to 30.
            var half_height = bounds.Height / 4; 
            var gap = bounds.Height / 2 - half_height;

            new_bounds.Height = half_height;

            switch(m_display_type)
            {
                case DisplayType.eACTUAL:
                    new_bounds.Y = orig_y;
                    break;

                case DisplayType.ePLANNED:
                    new_bounds.Y = orig_y + half_height + gap;
                    break;
            }
            return new_bounds;

        }

        #endregion
        #endregion
    }


    internal class SummaryPvASymbol : BarSymbol
    {
        public enum DisplayType : int
        {
            eACTUAL = 0,
            ePLANNED = 1
        }

        readonly SummaryPvASymbol.DisplayType m_display_type;

        #region constructor
        public SummaryPvASymbol(SummaryPvASymbol.DisplayType display_type)
        {
            m_display_type = display_type;
        }
        #endregion

        #region
        /// <summary>
        /// Halves the height with truncation and keeps the top half for actual, the bottom half for
        /// planned; for example Y 10 and height 15 give height 7, with the planned half starting at
        /// Y 17.
        /// </summary>
        void AlterRect(ref Rectangle rect)
        {
            var orig_y = rect.Y;
            var half_height = (int)(rect.Height / 2.0f);

            rect.Height = half_height;

            switch (m_display_type)
            {
                case DisplayType.eACTUAL:
                    rect.Y = orig_y;
                    break;

                case DisplayType.ePLANNED:
                    rect.Y = orig_y + half_height;
                    break;
            }
        }
        #endregion



        #region BarSymbol overrides
        public override void Paint(Graphics g, Rectangle rect, Brush back)
        {

            if (Shape != BarSymbolShape.eNO_BAR_SYMBOL)
            {
                // Even sizes are reduced by one before the lane split; GetBounds repeats these
                // steps so reported bounds match what is painted.
                if ((rect.Height % 2) == 0)
                {
                    // make height odd
                    rect.Height--;
                }

                if ((rect.Width % 2) == 0)
                {
                    // make width odd
                    rect.Width--;
                }
                AlterRect(ref rect);

                // GetPath returns null for every shape but ePENTAGON, so other shapes are painted
                // by the base class in the halved rectangle.
                var path = GetPath(Shape, rect);
                if (path == null)
                {
                    base.Paint(g, rect, back);
                    return;
                }
                // The pentagon path is built around the origin, so drawing translates to the
                // centre of the halved rectangle; the saved transform and the brushes, pen and
                // path are released in finally even if painting throws.
                var anchorPoint = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                Brush brush = new SolidBrush(Color);
                Brush borderBrush = new SolidBrush(BorderColor);
                Pen borderPen = new Pen(BorderColor);
                var oldMatrix = g.Transform;

                try
                {
                    g.TranslateTransform(anchorPoint.X, anchorPoint.Y);
                    // For a visible colour on an alternate-mode path, one fill is done in winding
                    // mode and the mode then put back, since winding fills overlapping subpaths
                    // that even-odd filling would leave hollow.
                    if ((Color != Color.Transparent) && (path.FillMode == System.Drawing.Drawing2D.FillMode.Alternate))
                    {
                        path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                        g.FillPath(brush, path);
                        path.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
                    }

                    if ((Shape == BarSymbolShape.eUP_ARROWHEAD) ||
                        (Shape == BarSymbolShape.eRIGHT_ARROWHEAD) ||
                        (Shape == BarSymbolShape.eDOWN_ARROWHEAD) ||
                        (Shape == BarSymbolShape.eLEFT_ARROWHEAD) ||
                        (Shape == BarSymbolShape.eDIAMOND))
                    {
                        g.FillPath(borderBrush, path);
                    }
                    else
                    {
                        g.FillPath(brush, path);
                    }
                    g.DrawPath(borderPen, path);


                }
                finally
                {
                    g.Transform = oldMatrix;
                    borderBrush.Dispose();
                    brush.Dispose();
                    borderPen.Dispose();
                    path.Dispose();
                }
            }
        }

        /// <summary>
        /// With no symbol, the result is a zero-width rectangle at the horizontal centre, starting
        /// at the vertical middle and as tall as the input.
        /// </summary>
        public override RectangleF GetBounds(RectangleF rect)
        {
            if (Shape == BarSymbolShape.eNO_BAR_SYMBOL)
            {
                return new RectangleF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0,
                   rect.Height);
            }
            else
            {
                // Snaps the float rectangle to covering whole pixels before the same odd-size and
                // lane steps Paint uses.
                var ri = CropRectangle(rect);

                if ((ri.Height % 2) == 0)
                {
                    // make height odd
                    ri.Height--;
                }

                if ((ri.Width % 2) == 0)
                {
                    // make width odd
                    ri.Width--;
                }

                AlterRect(ref ri);

                var path = GetPath(Shape, ri);
                if (path == null)
                {
                    return base.GetBounds(ri);
                }
                // Path bounds are relative to the origin, so they are offset to the halved
                // rectangle's centre, matching the translation in Paint.
                var shape_bounds = path.GetBounds();
                shape_bounds.Offset(ri.X + ri.Width / 2, ri.Y + ri.Height / 2);
                return shape_bounds;
            }
        }
        #endregion

        #region static methods
        /// <summary>
        /// Floors the left and top edges, widens the size by the amount floored, then rounds up, so
        /// the integer rectangle covers the original; X 2.3 with width 4.5 gives X 2 and width
        /// ceil(0.3 + 4.5) = 5.
        /// </summary>
        private static Rectangle CropRectangle(RectangleF r)
        {
            float left = r.X;
            float top = r.Y;
            float x = (float)Math.Floor(left);
            float y = (float)Math.Floor(top);
            float width = (left - x) + r.Width;
            float height = (top - y) + r.Height;
            return new Rectangle((int)x, (int)y, (int)Math.Ceiling(width), (int)Math.Ceiling(height));
        }

        private static GraphicsPath GetPath(BarSymbolShape type, Rectangle rect)
        {
            int min_side = Math.Min(rect.Width, rect.Height);
            switch (type)
            {
                case BarSymbolShape.eNO_BAR_SYMBOL:
                    return null;

                case BarSymbolShape.ePENTAGON:
                    return GetDownPentagonShape(min_side / 2);
            }
            return null;
        }

        /// <summary>
        /// The points form a square of half-side size whose bottom edge is replaced by a tip at (0,
        /// size), giving a downward pentagon centred on the origin; GetPath passes half the shorter
        /// side, so a 15x7 lane yields size 3.
        /// </summary>
        private static GraphicsPath GetDownPentagonShape(int size)
        {
            GraphicsPath path = new GraphicsPath();
            Point[] points = new Point[] { new Point(-size, -size), new Point(size, -size), new Point(size, 0), new Point(0, size), new Point(-size, 0) };
            path.AddPolygon(points);
            path.CloseFigure();
            return path;
        }
        #endregion
    }
    #endregion
}
