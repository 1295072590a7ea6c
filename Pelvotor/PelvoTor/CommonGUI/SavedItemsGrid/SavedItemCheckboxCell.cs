using System;
using System.Windows.Forms;

using PelvoTor.Gui;
using PelvoTor.Gui.Utilities;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
    #region Checkbox

    // Draw a checkbox in a DataGridView control
    public abstract class SavedItemCheckboxCellT<Type>
        : DataGridViewCell, IDisableable, IHideable
    {
        protected abstract Type OffValue { get; }
        protected abstract Type OnValue { get; }
        protected abstract bool Equal(Type t1, Type t2);

        public SavedItemCheckboxCellT()
        {
            ValueType = typeof(Type);

            Value = OffValue;
        }

        public override System.Type EditType
        {
            get
            {
                // Not editable
                return null;
            }
        }

        // Stop the editing control from being used
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
        }

        // Cloned values have their own state
        public override object Clone()
        {
            SavedItemCheckboxCellT<Type> result = (SavedItemCheckboxCellT<Type>)base.Clone();

            result.m_hidden = m_hidden;

            return result;
        }

        // Paint the item
        public void Paint(Graphics graphics, Rectangle cellBounds, object value_o, bool hidden, bool disabled, bool pressing, bool selected, bool focus)
        {
            // Paint the background
            Borders.DrawBackground(graphics, cellBounds, selected, focus);

            if(!hidden)
            {
                // http://msdn.microsoft.com/en-us/library/system.windows.forms.visualstyles.checkboxrenderer.drawcheckbox.aspx
                //  There are 12 possible CheckBoxState values, but only 6 documented.
                //  For a given state, there are four related but undocumented values
                //  that represent the previous possible states. For example,
                //  if the documented CheckBoxState.UncheckedHot value is cast to an
                //  int and incremented, the four additional values correspond to
                //  the four possible prior states. We can use this to animate from the previous state.
                int uiState;

                if(disabled)
                {
                    uiState = 4;
                }
                else
                {
                    if(selected)
                    {
                        if(pressing)
                        {
                            uiState = 3;
                        }
                        else
                        {
                            uiState = 2;
                        }
                    }
                    else
                    {
                        uiState = 1;
                    }
                }

                // Decode the state
                Type state = value_o != null ?
                    (Type)value_o :
                    OffValue;

                // Increase by the state
                if(Equal(state,OnValue))
                {
                    uiState += 4;
                }
                else if(!Equal(state, OffValue))
                {
                    uiState += 8;
                }

                CheckBoxState state_draw = (CheckBoxState)uiState;

                // Where the outline of the check box goes
                Size box_size = CheckBoxRenderer.GetGlyphSize(graphics, state_draw);
                Point centre = new Point(cellBounds.X + cellBounds.Width / 2 - box_size.Width / 2,
                                             cellBounds.Y + cellBounds.Height / 2 - box_size.Height / 2);

                // The box rectangle is stored relative to the cell so it can be tested against the
                // cell-relative mouse locations passed to the mouse handlers.
                Point box_origin = new Point(centre.X - cellBounds.X, centre.Y - cellBounds.Y);

                m_boxrect = new Rectangle(box_origin, box_size);

                // Paint the actual checkbox and the image inside it
                CheckBoxRenderer.DrawCheckBox(graphics, centre, state_draw);
            }

            // Sharp border on top (probably drawing two overlapping borders here)
            Borders.DrawBorder(graphics, cellBounds, selected);
        }

        // Get the value for the other state
        public Type Toggle(Type current)
        {
            bool state = Equal(current, OnValue);
            return !state ? OnValue : OffValue;
        }

        #region Message Handlers

        // Paint directly on the cell
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool focus = this.OwningColumn.DataGridView.Focused;
            // Paint the background
            Borders.DrawBackground(graphics, cellBounds, this.Selected, focus);

            Paint(graphics, cellBounds, Value, m_hidden, m_disabled, m_pressing, Selected, focus);
        }

        // Mouse handlers
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);

            if(!m_disabled)
            {
                // Need to waits for mouse up to toggle value
                m_pressing = e.Button == MouseButtons.Left && m_boxrect.Contains(e.Location);
                Invalidate();
            }
        }

        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseUp(e);

            if(!m_disabled)
            {
                if(e.Button == MouseButtons.Left)
                {
                    ToggleValueIfPressed();
                }
            }
        }

        // Key handlers
        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            if(!m_disabled)
            {
                if(e.KeyCode == Keys.Space)
                {
                    // Lying through omission about m_pressing
                    m_pressing = true;
                    Invalidate();
                    return;
                }
            }

            base.OnKeyDown(e, rowIndex);
        }

        protected override void OnKeyUp(KeyEventArgs e, int rowIndex)
        {
            base.OnKeyUp(e, rowIndex);

            if(!m_disabled)
            {
                if(e.KeyCode == Keys.Space)
                {
                    ToggleValueIfPressed();
                    return;
                }
            }
        }

        #endregion

        /// <summary>
        /// Toggles only when a press was armed, so a release without a matching press inside the
        /// box does nothing.
        /// </summary>
        private void ToggleValueIfPressed()
        {
            if(m_pressing)
            {
                m_pressing = false;
                Value = Toggle(Value != null ? (Type)Value : OffValue);
            }
        }

        private void Invalidate()
        {
            this.OwningColumn.DataGridView.InvalidateCell(this);
        }

        private bool m_hidden = false;
        private bool m_pressing = false;
        private Rectangle m_boxrect = new Rectangle();
        private bool m_disabled = false;

        #region IDisableable Members

        bool IHideable.Hidden
        {
            get
            {
                return m_hidden;
            }
            set
            {
                m_hidden = value;
                Invalidate();
            }
        }

        bool IDisableable.Disabled
        {
            get
            {
                return m_disabled;
            }
            set
            {
                m_disabled = value;
                Invalidate();
            }
        }

        #endregion
    }

    // Draw a checkbox in a DataGridView control
    public class SavedItemCheckboxCell : SavedItemCheckboxCellT<bool>
    {
        protected override bool OffValue
        {
            get
            {
                return false;
            }
        }

        protected override bool OnValue
        {
            get
            {
                return true;
            }
        }

        protected override bool Equal(bool t1, bool t2)
        {
            return t1 == t2;
        }
    }

    // Draw a checkbox in a saved-view data grid control
    public class SavedItemCheckboxColumn : DataGridViewColumn
    {
        public SavedItemCheckboxColumn()
        {
            this.CellTemplate = new SavedItemCheckboxCell();
        }
    }

    // Draw a checkbox in a DataGridView control
    public class SavedItemCheckboxTriStateCell : SavedItemCheckboxCellT<NWCheckState>
    {
        protected override NWCheckState OffValue
        {
            get
            {
                // Off state is called indeterminate
                return NWCheckState.eINDETERMINATE;
            }
        }

        protected override NWCheckState OnValue
        {
            get
            {
                // A state for things that are definately changed
                return NWCheckState.eCHECKED;
            }
        }

        protected override bool Equal(NWCheckState t1, NWCheckState t2)
        {
            return t1 == t2;
        }
    }

    // Draw a checkbox in a saved-view data grid control
    public class SavedItemCheckboxTriStateColumn : DataGridViewColumn
    {
        public SavedItemCheckboxTriStateColumn()
        {
            this.CellTemplate = new SavedItemCheckboxTriStateCell();
        }
    }

    #endregion
}
