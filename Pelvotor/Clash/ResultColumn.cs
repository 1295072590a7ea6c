/*
 * Extends the grid column with visibility, sorting, position and fixed-column settings, keeping
 * the intended width separately from the width the grid uses. Visible and ForceHidden both drive
 * the base width: it is zero whenever either hides the column and is copied from Width otherwise.
 */
namespace Autodesk.Pelvotor.Clash
{
    using Autodesk.Pelvotor.Api.Clash;
    using Syncfusion.Windows.Controls.Grid;
    using System.Windows;

    public class ResultColumn : GridTreeColumn
    {
        private bool m_visible;
        /// <summary>
        /// ForceHidden overrides the visibility choice in m_visible without losing it.
        /// </summary>
        private bool m_forceHidden;

        public ResultColumn()
        {
            m_visible = true;
            ReadOnly = false;
            Position = 0;
            SortDirection = null;
            IsFixed = true;
            m_forceHidden = false;
            Alignment = HorizontalAlignment.Left;
        }

        public bool BaseVisible => m_visible;

        public bool Visible
        {
            get { return m_visible && !m_forceHidden; }
            set
            {
                // Setting this while ForceHidden is on keeps the grid width at zero; the width is
                // restored when ForceHidden is cleared.
                m_visible = value;
                if (value && !m_forceHidden)
                {
                    base.Width = Width;
                }
                else
                {
                    base.Width = 0;
                }
            }
        }

        public bool ForceHidden
        {
            get { return m_forceHidden; }
            set
            {
                m_forceHidden = value;
                if (value)
                {
                    base.Width = 0;
                }
                else if (m_visible)
                {
                    // Clearing ForceHidden restores the width only if the column was otherwise
                    // visible: with Width 120 it returns to 120, or stays 0 when Visible was set
                    // false.
                    base.Width = Width;
                }
            }
        }

        public int Position { get; set; }

        public ClashSortDirection? SortDirection { get; set; }

        public bool ReadOnly
        {
            get => this.StyleInfo.ReadOnly;
            set => this.StyleInfo.ReadOnly = value;
        }

        public HorizontalAlignment Alignment
        {
            get => this.StyleInfo.HorizontalAlignment;
            set => this.StyleInfo.HorizontalAlignment = value;
        }

        public bool IsFixed { get; set; }

        /// <summary>
        /// Hides the base Width; setting it does not resize the grid until Visible or ForceHidden
        /// is next set.
        /// </summary>
        public new double Width { get; set; }
    }
}
