/*
 * Provides DataGridView cells that draw their own centred checkbox glyph and change value on a
 * left click or the Space key, with no editing control. The generic base asks subclasses for its
 * off value, its on value and an equality test; a bool cell and an NWCheckState cell supply them,
 * each with a column that uses it as the cell template. A press is recorded on mouse-down or
 * key-down, and the value toggles on release only if that press is still recorded. Hidden and
 * disabled flags are set through IHideable and IDisableable, and each change repaints the cell.
 */
namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public abstract class SavedItemCheckboxCellT<Type> : System.Windows.Forms.DataGridViewCell, IDisableable, IHideable
    {
        public SavedItemCheckboxCellT()
        {
            ValueType = typeof (Type);
            // A new cell starts with the off value, so it draws unchecked.
            Value = OffValue;
        }

        public override System.Type EditType
        {
            // With no edit type the grid opens no editing control, so the value changes only
            // through the mouse and key handlers below.
            get { return null; }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue,
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
        }

        public override object Clone()
        {
            var cell = (SavedItemCheckboxCellT<Type>)base.Clone();
            // The hidden flag is carried to the copy here, so cells cloned from a column template
            // keep it.
            cell.m_hidden = m_hidden;
            return cell;
        }

        protected abstract Type OffValue { get; }
        protected abstract Type OnValue { get; }
        protected abstract bool Equal(Type t1, Type t2);

        public void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle cellBounds, object value_o, bool hidden, bool disabled,
            bool pressing, bool selected, bool focus)
        {
            Borders.DrawBackground(graphics, cellBounds, selected, focus);

            if (!hidden)
            {
                // First calc the state to decide on the rendering method.
                var state = 0;

                // The sum is cast to CheckBoxState, whose values run 1 to 4 for unchecked normal,
                // hot, pressed and disabled. Disabled, selected-and-pressing, selected and plain
                // pick among these four, so a selected cell draws as hot. For example, a selected,
                // pressing, checked cell gives 3 + 4 = 7, which is checked pressed.
                if (disabled) state += 4;
                else if (selected) state += pressing ? 3 : 2;
                else state += 1;

                var value = value_o != null ? (Type) value_o : OffValue;
                // Adding 4 selects the checked states (5 to 8) and adding 8 the mixed states (9 to
                // 12). A value equal to neither the on nor the off value draws as mixed, which
                // only the tri-state cell can hold.
                if (Equal(value, OnValue)) // value == true
                    state += 4;
                else if (!Equal(value, OffValue)) // value indeterminate
                    state += 8;

                var box_state = (System.Windows.Forms.VisualStyles.CheckBoxState) state;
                var box_ext = System.Windows.Forms.CheckBoxRenderer.GetGlyphSize(graphics, box_state);
                // Centres the glyph. In a 40 by 20 cell at (100, 50), a 13 by 13 glyph gets X =
                // 100 + 20 - 6 = 114 and Y = 50 + 10 - 6 = 54, using integer division.
                var box_pnt = new System.Drawing.Point(cellBounds.X + cellBounds.Width/2 - box_ext.Width/2,
                    cellBounds.Y + cellBounds.Height/2 - box_ext.Height/2);
                // The hit box is stored relative to the cell because cell mouse event locations
                // are relative to the cell's top-left corner; it is updated only when the glyph is
                // drawn.
                var box_rel_pnt = new System.Drawing.Point(box_pnt.X - cellBounds.X, box_pnt.Y - cellBounds.Y);
                m_boxrect = new System.Drawing.Rectangle(box_rel_pnt, box_ext);

                System.Windows.Forms.CheckBoxRenderer.DrawCheckBox(graphics, box_pnt, box_state);
            }

            Borders.DrawBorder(graphics, cellBounds, selected);
        }

        /// <summary>
        /// Anything not equal to the on value, including an indeterminate one, toggles to on; only
        /// the on value toggles to off.
        /// </summary>
        public Type Toggle(Type current)
        {
            var value_true = Equal(current, OnValue);
            return (!value_true) ? OnValue : OffValue;
        }

        protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds,
            System.Drawing.Rectangle cellBounds, int rowIndex, System.Windows.Forms.DataGridViewElementStates cellState, object value,
            object formattedValue, string errorText, System.Windows.Forms.DataGridViewCellStyle cellStyle,
            System.Windows.Forms.DataGridViewAdvancedBorderStyle advancedBorderStyle,
            System.Windows.Forms.DataGridViewPaintParts paintParts)
        {
            // The grid's keyboard focus, not the cell state flags, picks between the focused and
            // unfocused selection colours.
            var grid_foc = OwningColumn.DataGridView.Focused;
            Borders.DrawBackground(graphics, cellBounds, Selected, grid_foc);
            Paint(graphics, cellBounds, Value, m_hidden, m_disabled, m_pressing, Selected, grid_foc);
        }

        protected override void OnMouseDown(System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (!m_disabled)
            {
                // Only a left press inside the glyph counts; any other press clears the flag, so
                // the following release does not toggle.
                m_pressing = (e.Button == System.Windows.Forms.MouseButtons.Left && m_boxrect.Contains(e.Location));
                Invalidate();
            }
        }

        protected override void OnMouseUp(System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (!m_disabled && e.Button == System.Windows.Forms.MouseButtons.Left)
                ToggleValueIfPressed();
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e, int rowIndex)
        {
            // Space marks a press with no hit test and is not passed to the base; other keys are.
            if (!m_disabled && e.KeyCode == System.Windows.Forms.Keys.Space)
            {
                m_pressing = true;
                Invalidate();
            }
            else
                base.OnKeyDown(e, rowIndex);
        }

        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e, int rowIndex)
        {
            base.OnKeyUp(e, rowIndex);

            if (!m_disabled && e.KeyCode == System.Windows.Forms.Keys.Space)
                ToggleValueIfPressed();
        }

        private void ToggleValueIfPressed()
        {
            if (m_pressing)
            {
                // The flag is cleared before the value is set, so each press toggles at most once.
                m_pressing = false;
                // A null value counts as off, as Paint draws it.
                Value = Toggle(Value != null ? (Type)Value : OffValue);
            }
        }

        private void Invalidate()
        {
            OwningColumn.DataGridView.InvalidateCell(this);
        }

        /// <summary>
        /// Both flags are explicit interface members, reachable only through IHideable or
        /// IDisableable.
        /// </summary>
        bool IHideable.Hidden
        {
            get { return m_hidden; }
            set
            {
                m_hidden = value;
                Invalidate();
            }
        }

        bool IDisableable.Disabled
        {
            get { return m_disabled; }
            set
            {
                m_disabled = value;
                Invalidate();
            }
        }

        #region Member Variables

        private bool m_hidden;
        private System.Drawing.Rectangle m_boxrect;
        private bool m_pressing;
        private bool m_disabled;

        #endregion // Member Variables
    }

    public class SavedItemCheckboxCell : SavedItemCheckboxCellT<bool>
    {
        protected override bool OffValue
        {
            get { return false; }
        }

        protected override bool OnValue
        {
            get { return true; }
        }

        protected override bool Equal(bool t1, bool t2)
        {
            return t1 == t2;
        }
    }

    public class SavedItemCheckboxColumn : System.Windows.Forms.DataGridViewColumn
    {
        public SavedItemCheckboxColumn()
        {
            CellTemplate = new SavedItemCheckboxCell();
        }
    }

    public class SavedItemCheckboxTriStateCell : SavedItemCheckboxCellT<Interface.NWCheckState>
    {
        protected override Interface.NWCheckState OffValue
        {
            get { return Interface.NWCheckState.Unchecked; }
        }

        protected override Interface.NWCheckState OnValue
        {
            get { return Interface.NWCheckState.Checked; }
        }

        protected override bool Equal(Interface.NWCheckState t1, Interface.NWCheckState t2)
        {
            return t1 == t2;
        }
    }

    public class SavedItemCheckboxTriStateColumn : System.Windows.Forms.DataGridViewColumn
    {
        public SavedItemCheckboxTriStateColumn()
        {
            CellTemplate = new SavedItemCheckboxTriStateCell();
        }
    }
}
