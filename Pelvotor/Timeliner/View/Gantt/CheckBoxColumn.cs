/*
 * Draws one checkbox glyph per row to show its activity's IsActive flag, and flips that flag on a
 * single left click over the glyph or on Space. The mouse handlers track three row indices (hot,
 * down and pressed, each -1 when unset), and GetBoxState reads them to choose the hot or pressed
 * look. Every change goes through OwnerDrawSupport.UpdateStoredRow, which gets the table, this
 * column and the field by ref. Glyph sizes measured while painting or sizing are cached per state,
 * and hit tests reuse them. A row is drawn disabled when the table is disabled or read-only, or
 * when its simulation status is eINACTIVE_PARENT.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Drw = System.Drawing;
using Win = System.Windows.Forms;
using static ILOG.Views.Windows.Forms.TreeTable;
using Autodesk.Pelvotor.Timeliner.VM.Gantt;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    /// <summary>
    /// Column that renders and handles interaction with checkboxes
    /// </summary>
    internal class CheckBoxColumn : GanttTableColumn<Boolean>,
      IGanttTableColumnMouseClick,
      IGanttTableColumnMouseUpDown,
      IGanttTableColumnMouseMove,
      IGanttTableColumnKeyDown
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CheckBoxColumn()
            : base()
        {
            // Filled only by GetGlyphSize, during paint or width measurement, and read by
            // GetCheckBoxBounds for hit tests.
            m_glyph_size = new Dictionary<CheckBoxState, Size>();
        }
        #region Interfaces

        /* IGanttTableColumnMouseClick */
        public void MouseClick(MouseEventArgs event_args, HitTestInfo info)
        {
            // The state is worked out before the checks because OverCheckBox needs it to look up
            // the cached glyph size.
            CheckBoxState box_state = GetBoxState(info.Row);

            // Only a single left click counts; clicks whose count is not 1 and other buttons are
            // ignored.
            if (Table.Enabled && !Table.ReadOnly && event_args.Clicks == 1 && event_args.Button == MouseButtons.Left)
            {
                // A click elsewhere in the cell does not toggle the row.
                if (OverCheckBox(event_args, info, box_state))
                {
                    // as if a space had been pressed
                    SetActive(info.Row);
                }
            }
        }

        /* IGanttTableColumnMouseUpDown */
        public void MouseUp(MouseEventArgs event_args, HitTestInfo info)
        {
            // Releasing the button clears all three tracked rows, so nothing stays hot or pressed
            // until the next MouseMove over a glyph sets hot again.
            InvalidateMouseDown();
        }

        /* IGanttTableColumnMouseUpDown */
        public void MouseDown(MouseEventArgs event_args, HitTestInfo info)
        {
            CheckBoxState box_state = GetBoxState(info.Row);

            if (Table.Enabled && !Table.ReadOnly && event_args.Button == MouseButtons.Left)
            {
                if (OverCheckBox(event_args, info, box_state))
                {
                    // The row becomes pressed only if MouseMove has already marked it hot, meaning
                    // the pointer was seen over this glyph.
                    if (info.Row == m_current_hot_row)
                    {
                        OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_pressed_row, info.Row);
                        // The down row records where the press began, so MouseMove can restore the
                        // pressed look when a drag leaves the glyph and comes back.
                        OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_down_row, info.Row);
                    }
                    // Returning here keeps the pressed state; every other path falls through and
                    // clears it.
                    return;
                }
            }
            // current state is not "pressed", invalidate's it before it's too late...
            OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_pressed_row, -1);
        }

        /* IGanttTableColumnMouseMove */
        public void MouseMove(MouseEventArgs event_args, HitTestInfo info)
        {
            CheckBoxState box_state = GetBoxState(info.Row);

            if (Table.Enabled && !Table.ReadOnly && OverCheckBox(event_args, info, box_state))
            {
                OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_hot_row, info.Row);
                // Pressed is restored only for the row where the press began. Example: press on
                // row 3, drag to row 4; row 4 turns hot but not pressed.
                if (m_current_down_row == info.Row)
                {
                    OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_pressed_row, info.Row);
                }
                return;
            }
            // Leaving the glyph, or a disabled or read-only table, drops the hover and pressed
            // looks.
            InvalidateMouseMove();
        }

        public void InvalidateMouseDown()
        {
            OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_down_row, -1);
            OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_pressed_row, -1);
            OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_hot_row, -1);
        }

        public void InvalidateMouseMove()
        {
            // While a press is in progress (down row set), the hot row is kept. Example: press on
            // row 3 and drag off; hot stays 3 and pressed goes to -1, so row 3 is drawn Hot
            // instead of Pressed.
            if (m_current_down_row == -1)
                OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_hot_row, -1);
            OwnerDrawSupport.UpdateStoredRow(Table, this, ref m_current_pressed_row, -1);
        }

        /* IGanttTableColumnKeyDown */
        public void KeyDown(KeyEventArgs e)
        {
            // e.Modifiers == 0 means Shift, Ctrl and Alt are all up. A current row of -1 means no
            // row is current, so nothing is toggled.
            if (Table.Enabled && !Table.ReadOnly && e.KeyCode == Keys.Space && e.Modifiers == 0 && Table.CurrentRow != -1)
            {
                SetActive(Table.CurrentRow);
            }
        }
        #endregion // Interfaces

        #region Methods

        #region Private
        /// <summary>
        /// Set the activity to active/inactive depending on whether it was active or not
        /// </summary>
        /// <param name="row">the row to work on</param>
        private void SetActive(int row)
        {
            GanttChartActivity activity = GetActivityAtRow(row);
            // Only the activity's flag changes here; this method repaints nothing itself.
            activity.IsActive = !activity.IsActive;
        }

        /// <summary>
        /// Paint the actual value
        /// </summary>
        /// <param name="val">The bool value to render</param>
        /// <param name="g">Drawing Surface</param>
        /// <param name="bounds">The bounds to draw to</param>
        /// <param name="rowIndex">The table row</param>
        /// <param name="background">The used background brush</param>
        /// <param name="foreground">The used foreground brush</param>
        /// <param name="font">The font to render the text with</param>
        /// <param name="isRightToLeft">Language specific text direction</param>
        protected override void WrappedPaint(Boolean val, Drw.Graphics g, Drw.Rectangle bounds, int rowIndex, Drw.Brush background, Drw.Brush foreground, Drw.Font font, bool isRightToLeft)
        {
            CheckBoxState box_state = GetBoxState(rowIndex);
            // Called for its side effect: it caches this state's glyph size so GetCheckBoxBounds
            // can find it.
            GetGlyphSize(g, box_state);
            Rectangle checkbox_bounds = GetCheckBoxBounds(bounds, box_state);
            CheckBoxRenderer.DrawCheckBox(g, new Point(checkbox_bounds.X, checkbox_bounds.Y), box_state);
        }

        protected override int GetWrappedPreferredWidth(Drw.Graphics g, int row)
        {
            CheckBoxState box_state = GetBoxState(row);
            // The preferred width is the bare glyph width, with no padding.
            return GetGlyphSize(g, box_state).Width;
        }

        /// <summary>
        /// Set the checked, disabled, hot and pressed states
        /// </summary>
        /// <param name="rowIndex">The table row</param>
        /// <returns>The state to draw the checkbox with</returns>
        private CheckBoxState GetBoxState(int rowIndex)
        {
            GanttChartActivity       activity = GetActivityAtRow(rowIndex);
            bool                    apply = activity.IsActive;

            // Priority runs disabled, then pressed, then hot, then normal. Example: an active row
            // 5 with hot = 5 and pressed = 5 gives CheckedPressed.
            CheckBoxState box_state = CheckBoxState.UncheckedNormal;
            if (apply)
            {
                if (!Table.Enabled || Table.ReadOnly
                    || activity.IsActiveInSimulation == GanttChartActivity.ActiveSimulationStatus.eINACTIVE_PARENT
                )
                    box_state = CheckBoxState.CheckedDisabled;
                else if (m_current_pressed_row == rowIndex)
                    box_state = CheckBoxState.CheckedPressed;
                else if (m_current_hot_row == rowIndex)
                    box_state = CheckBoxState.CheckedHot;
                else
                    box_state = CheckBoxState.CheckedNormal;
            }
            else
            {
                if (!Table.Enabled || Table.ReadOnly 
                    || activity.IsActiveInSimulation == GanttChartActivity.ActiveSimulationStatus.eINACTIVE_PARENT
                    )
                    box_state = CheckBoxState.UncheckedDisabled;
                else if (m_current_pressed_row == rowIndex)
                    box_state = CheckBoxState.UncheckedPressed;
                else if (m_current_hot_row == rowIndex)
                    box_state = CheckBoxState.UncheckedHot;
                else
                    box_state = CheckBoxState.UncheckedNormal;
            }

            return box_state;
        }

        private Size GetGlyphSize(Drw.Graphics g, CheckBoxState state)
        {
            // Measured again on every call; the last size for each state replaces the earlier one.
            Size size = CheckBoxRenderer.GetGlyphSize(g, state);
            m_glyph_size[state] = size;
            return size;
        }

        private Rectangle GetCheckBoxBounds(Rectangle cell_bounds, CheckBoxState state)
        {
            Size glyph_size;
            // If this state was never measured, any cached size is used instead. With an empty
            // cache, the out value stays a zero Size, so hit tests fail until a paint or width
            // measurement has run.
            if (!m_glyph_size.TryGetValue(state, out glyph_size))
            {
                foreach (var pair in m_glyph_size)
                {
                    glyph_size = pair.Value;
                    break;
                }
            }

            // Centred on both axes only when the table centres text vertically; otherwise the
            // glyph is placed by HorzCenterOfBounds.
            if (Table.VerticalTextAlignment == StringAlignment.Center)
                return OwnerDrawSupport.CenterOfBounds(cell_bounds, glyph_size);
            else
                return OwnerDrawSupport.HorzCenterOfBounds(cell_bounds, glyph_size);
        }

        private bool OverCheckBox(MouseEventArgs event_args, HitTestInfo info, CheckBoxState state)
        {
            Rectangle cellbds = Table.GetCellBounds(info.Row, info.Column);
            Rectangle chkBds = GetCheckBoxBounds(cellbds, state);
            // The event's coordinates are compared directly with the glyph rectangle worked out
            // from the table's cell bounds.
            Point mouseAt = new Point(event_args.X, event_args.Y);

            if (chkBds.Contains(mouseAt))
                return true;

            return false;
        }
        #endregion Private

        #endregion // Methods

        #region Members

        private Dictionary<CheckBoxState, Size> m_glyph_size;

        // Hold the current Checkbox row while down... so we can ignore checks if we drag away and then back
        private int m_current_down_row = -1;
        // Hold the rows to change display when clicking down/Enter key pressed etc.
        private int m_current_pressed_row = -1;
        // Hold the rows to change display in mouse hovering mode
        private int m_current_hot_row = -1;

        #endregion // Members
    }
}
