using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Timeliner.VM.Gantt;
using ILOG.Views.Gantt.Windows.Forms;
using ILOG.Views.Windows.Forms;
using System.Drawing;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    using Graphics = System.Drawing.Graphics;
    // Functions which assist by owner-drawing
    class OwnerDrawSupport
    {
        public delegate void MyPaint<ValueType>(ValueType val, Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft);

        /// Return the rectangle which positions a glyph to the center of it's containing bounds
        public static Rectangle CenterOfBounds(Rectangle outer_bounds, Size glyph_size)
        {
            int x = outer_bounds.X + (outer_bounds.Width - glyph_size.Width) / 2;
            int y = outer_bounds.Y + (outer_bounds.Height - glyph_size.Height) / 2;
            return new Rectangle(x, y, glyph_size.Width, glyph_size.Height);
        }

        /// Return the rectangle which positions a glyph to center horizontally within a vertical column 
        public static Rectangle HorzCenterOfBounds(Rectangle outer_bounds, Size glyph_size)
        {
            // Centred horizontally, but kept at the top of the bounds instead of centred
            // vertically.
            Rectangle attempt = CenterOfBounds(outer_bounds, glyph_size);
            attempt.Y = outer_bounds.Y;
            return attempt;
        }

        // Call the paint, but with an associated clip region which is cleared in a
        // thread-safe fashion on exit. Use this to safely clip the render region to
        // the cell - much faster than calling a measurestring to discover how much
        // text you can draw.
        public static void WrapPaint<ValueType>(MyPaint<ValueType> p, ValueType val, Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {
            Region previous_clip = g.Clip;
            // Clipped to the cell so long text is cut off at the cell edge instead of spilling
            // into neighbouring cells. The previous clip is put back even if painting throws.
            g.Clip = new Region(bounds);
            try
            {
                p(val, g, bounds, rowIndex, background, foreground, font, isRightToLeft);
            }
            finally // Cleanly restore the clip region before we return
            {
                g.Clip = previous_clip;
            }
        }

        /// Get the string which corresponds to the clip behavior of an animation in the lists
        /// automatically localized. <see cref="AnimationBehavior"/>
        public static string GetAnimationBehaviourString(AnimationBehavior val)
        {
            // Returned unchanged for any behaviour value not listed in the switch below.
            string behaviour_string = "Missing value";

            switch (val)
            {
                case AnimationBehavior.ScaleToFrameRate:
                    behaviour_string = TimelinerDockPanePlugin.MyPlugin.GetStringSafe("ANIM_SCALE");
                    break;
                case AnimationBehavior.Clip_AtStartTime:
                    behaviour_string = TimelinerDockPanePlugin.MyPlugin.GetStringSafe("ANIM_START");
                    break;
                case AnimationBehavior.Clip_AtEndTime:
                    behaviour_string = TimelinerDockPanePlugin.MyPlugin.GetStringSafe("ANIM_END");
                    break;
            }

            return behaviour_string;
        }

        /// Update the color of the text in an owner-drawn cell so that it appears gray depending on the activity's IsActiveInSimulation state.
        public static void UpdateForeground(TreeTable table, int rowIndex, ref Brush foreground)
        {
            // The text is grayed when the activity is not active in the simulation (itself or through
            // its parent). The table must be an ActivityTable and the activity a GanttChartActivity,
            // or the casts fail.
            if (((GanttChartActivity)((ActivityTable)table).GetActivityAt(rowIndex)).IsActiveInSimulation != GanttChartActivity.ActiveSimulationStatus.eACTIVE)
                foreground = SystemBrushes.GrayText;
        }

        /// Invalidate the two rows passed in storage and updated
        public static void UpdateStoredRow(TreeTable table, TableColumn col, ref int storage, int new_value)
        {
            if (new_value != storage)
            {
                // We are performing new rendering operations, possibly changing the rendering of the cell for the cell format.
                int old_row = storage;
                storage = new_value;
                // A stored row can be left over from a previous, larger table. A row equal to
                // RowCount is not reset here, but the bounds checks below still skip it.
                if (storage > table.RowCount) // may be left over from the old table!
                {
                    storage = -1;
                }
                int col_index = table.Columns.IndexOf(col);
                // A column that is no longer in the table gets no repaint, but the stored row is
                // still updated.
                if (col_index != -1)
                {
                    if (old_row != -1 && old_row < table.RowCount)
                        table.InvalidateCell(old_row, col_index);
                    if (storage != -1 && storage < table.RowCount)
                        table.InvalidateCell(storage, col_index);
                }
            }
        }
    }
}
