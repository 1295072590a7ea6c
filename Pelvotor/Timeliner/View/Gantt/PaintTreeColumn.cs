/*
 * Mirrors PaintTableColumn for the charting library's TreeColumn: cell and header paints switch
 * the Graphics to anti-aliased high-quality modes, Paint is sealed and routes through
 * OwnerDrawSupport's foreground update to the overridable ActivePaint, and a private
 * SortedColumnImpl holds the sort flags and draws the header arrow. Unlike the table version,
 * GetPreferredHeaderWidth stays overridable here.
 */
using ILOG.Views.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    #region PaintTreeColumn
    // extension of TreeColumn to allow sorted (as well as safely adding IsSorted state)
    internal class PaintTreeColumn : TreeColumn, ISortedColumn
    {
        #region Base class TreeColumn overrides
        protected sealed override void Paint(Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The foreground brush may be replaced per row before any subclass paints with it.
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

            // When sorted, the arrow occupies the rightmost 20 pixels and the header text is
            // painted into the remaining narrower bounds.
            Rectangle newBounds = m_impl.AdditionalPaintHeader(g, bounds, foreground, background, rightToLeft);

            base.PaintHeader(g, newBounds, foreground, background, rightToLeft);
        }

        protected override int GetPreferredHeaderWidth(Graphics g)
        {
            // Adds 20 when sorted and 0 otherwise, so the column can fit both the header text and
            // the arrow.
            return base.GetPreferredHeaderWidth(g) + m_impl.AdditionalWidth;
        }

        protected sealed override int GetPreferredWidth(Graphics g, int row)
        {
            // Large trees are measured sparsely: row 255 returns 0 because it is above 100 and 255
            // % 10 is 5, while row 600 is above 500 with 600 % 50 equal to 0 and is measured; rows
            // up to 100 are always measured.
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

            // Taking the max with the header width keeps the column at least as wide as its
            // header.
            return System.Math.Max(GetWrappedPreferredWidth(g, row), GetPreferredHeaderWidth(g));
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

        /// <summary>
        /// Each column owns its own instance, so sort state is kept per column.
        /// </summary>
        SortedColumnImpl m_impl = new SortedColumnImpl();
    }
    #endregion
}
