/*
 * Extends the charting library's TableColumn so that every cell and header paint first switches
 * the Graphics to anti-aliased, high-quality modes, and so the column carries sort state. Cell
 * painting is sealed: Paint adjusts the foreground brush through OwnerDrawSupport and then calls
 * the virtual ActivePaint, which subclasses override instead. Header painting and preferred header
 * width delegate to a private SortedColumnImpl, which draws a sort arrow and reserves room for it
 * while sorted. Preferred width is measured only on sampled rows once the table grows large.
 */
using ILOG.Views.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    #region PaintTableColumn
    // extension of TableColumn to allow sorted (as well as safely adding IsSorted state)
    internal class PaintTableColumn : TableColumn, ISortedColumn
    {
        #region Base class TableColumn overrides
        protected sealed override void Paint(Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Passed by ref so the helper may replace the brush for this row before ActivePaint
            // uses it.
            OwnerDrawSupport.UpdateForeground(Table, rowIndex, ref foreground);

            ActivePaint(g, bounds, rowIndex, background, foreground, font, isRightToLeft);
        }

        protected virtual void ActivePaint(Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            base.Paint(g, bounds, rowIndex, background, foreground, font, isRightToLeft);
        }

        protected override void PaintHeader(Graphics g, Rectangle bounds, Brush foreground, Brush background, bool rightToLeft)
        {
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // When sorted, the arrow is drawn at the header's right end and the returned bounds
            // are narrowed by its width, so the base header text does not overlap it.
            Rectangle newBounds = m_impl.AdditionalPaintHeader(g, bounds, foreground, background, rightToLeft);

            base.PaintHeader(g, newBounds, foreground, background, rightToLeft);
        }

       protected sealed override int GetPreferredHeaderWidth(Graphics g)
        {
            return base.GetPreferredHeaderWidth(g) + m_impl.AdditionalWidth;
        }

        protected sealed override int GetPreferredWidth(Graphics g, int row)
        {
            // Sampling thins as the row index grows: above 100 only every 10th row is measured,
            // above 500 every 50th, above 1000 every 100th, above 10000 every 1000th, and skipped
            // rows report 0. Example: row 1050 returns 0 since 1050 % 100 is 50, while row 1100 is
            // measured.
            if (row > 10000 && (row % 1000) != 0)
            {
                return 0; // just ignore
            }

            if (row > 1000 && (row % 100) != 0)
            {
                return 0; // just ignore
            }

            if (row > 500 && (row % 50) != 0)
            {
                return 0; // just ignore
            }

            if (row > 100 && (row % 10) != 0)
            {
                return 0; // just ignore
            }

            // The result never falls below the header width, including any sort arrow space.
            return Math.Max(GetWrappedPreferredWidth(g, row), GetPreferredHeaderWidth(g));
        }

        protected virtual int GetWrappedPreferredWidth(Graphics g, int row)
        {
            return base.GetPreferredWidth(g, row);
        }
        #endregion

        #region ISortedColumn
        public bool IsSorted 
        { 
            get
            {
                return m_impl.IsSorted;
            }

            set
            {
                m_impl.IsSorted = value;
            }
        }

        public bool IsAscending 
        { 
            get
            {
                return m_impl.IsAscending;
            }

            set
            {
                m_impl.IsAscending = value;
            }
        }
        #endregion
        internal string HeaderTooltipText { get; set; }

        #region Member variables
        SortedColumnImpl m_impl = new SortedColumnImpl();
        #endregion
    }
    #endregion
}
