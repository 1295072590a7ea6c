using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

namespace Autodesk.Pelvotor.Gui.Physical
{
    /// <summary>
    /// Implements a physical slider.
    /// </summary>
    public class PhysToolbarSlider : PhysSlider
    {
        /// <summary>
        /// Define the basic behavior of the physical slider. This is the
        /// underlying toolbar control.
        /// </summary>
        protected override void SetBaseControl()
        {
            // The base control's integer range is fixed at 0 to m_slider_max; the double range set
            // below is mapped onto it by DoubleToControl and ControlToDouble.
            NWToolbarSliderBase slider_control = new NWToolbarSliderBase();
            slider_control.SetRange(0, m_slider_max);
            this.baseControl = slider_control;

            // Define a default range of 0 to 1 by 0.1; both track increments take that step.
            SetRange(0, 1, 0.1);
            // Runs under the change guard, so setting the starting value raises no value change
            // event.
            ControlValue = 0d;

            // Tool bar sliders do not support tick marks
        }

        /// <summary>
        /// Set the control style of the slider control to be usable at any
        /// size.
        /// </summary>
        protected override void SetControlStyle()
        {
            // The cast is not checked here, so this must only run once SetBaseControl has stored
            // an NWToolbarSliderBase.
            NWToolbarSliderBase slider_control = this.baseControl as NWToolbarSliderBase;

            // Change the AutoSize property to false and the MinimumSize property
            // to the same as the Size property so that the slider will not resize
            // when placed into the toolbar
            slider_control.AutoSize = false;
            // The size is captured at this point, so a later resize of the base control below this
            // size is blocked.
            slider_control.MinimumSize = slider_control.Size;
        }

        /// <summary>
        /// Connect the base control so that it can send relevant events on.
        /// </summary>
        protected override void ConnectBaseControl()
        {
            if (this.baseControl != null)
            {
                NWToolbarSliderBase slider_control = this.baseControl as NWToolbarSliderBase;
                if (slider_control != null)
                {
                    // The handler is added only when the base control really is an
                    // NWToolbarSliderBase; the base connection runs either way.
                    slider_control.ValueChanged += new EventHandler(this.OnValueChanged);
                }
            }

            base.ConnectBaseControl();
        }

        /// <summary>
        /// Assign a new orientation for the slider.
        /// </summary>
        /// <param name="newOrientation">
        /// The new orientation type
        /// </param>
        public override void SetOrientation(NWOrientation newOrientation)
        {
            NWToolbarSliderBase slider_control = this.baseControl as NWToolbarSliderBase;

            switch (newOrientation)
            {
                case NWOrientation.Horizontal:
                    slider_control.Orientation = System.Windows.Forms.Orientation.Horizontal;
                    break;

                case NWOrientation.Vertical:
                    // The size is captured before the orientation flips so that width and height
                    // can be swapped below; for example, 100 by 20 becomes 20 by 100.
                    Size base_size = slider_control.Size;
                    slider_control.Orientation = System.Windows.Forms.Orientation.Vertical;
                    slider_control.MinimumSize = new Size(base_size.Height, base_size.Width);
                    slider_control.Size = new Size(base_size.Height, base_size.Width);
                    break;

                // Unknown orientations leave the control as it is.
                default:
                    break;
            }
        }

        #region Properties

        /// <summary>
        /// Allows the turning on or off the tick marks on the slider control.
        /// </summary>
        public override bool ShowTickMarks
        {
            // Always reports no tick marks, and writes are ignored, because toolbar sliders cannot
            // draw them.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Define the number of ticks between tick marks on the slider control.
        /// </summary>
        public override double TickInterval
        {
            // A value of -1 marks the tick interval as unsupported; writes are ignored.
            get { return -1; }
            set { }
        }

        protected override double ControlValue
        {
            get
            {
                // Converts the control's integer position back into the slider's double range,
                // including its minimum.
                return ControlToDouble((this.baseControl as NWToolbarSliderBase).Value);
            }
            set
            {
                // Ensure that a changed value event is not called
                bool old = m_change_guard;
                // The previous guard value is saved and put back rather than cleared, so a setter
                // called while another guarded change is running does not drop that caller's
                // guard.
                m_change_guard = true;

                (this.baseControl as NWToolbarSliderBase).Value = DoubleToControl(value);

                // Restore the previous value
                m_change_guard = old;
            }
        }

        protected override double ControlSmallChange
        {
            get
            {
                // Step sizes use the NoMin conversions because a step is a distance, not a
                // position, and must not be offset by the minimum.
                return ControlToDoubleNoMin((this.baseControl as NWToolbarSliderBase).SmallChange);
            }
            set
            {
                // Ensure that a changed value event is not called
                bool old = m_change_guard;
                m_change_guard = true;

                (this.baseControl as NWToolbarSliderBase).SmallChange = DoubleNoMinToControl(value);

                // Restore the previous value
                m_change_guard = old;
            }
        }

        protected override double ControlLargeChange
        {
            get
            {
                return ControlToDoubleNoMin((this.baseControl as NWToolbarSliderBase).LargeChange);
            }
            set
            {
                // Ensure that a changed value event is not called
                bool old = m_change_guard;
                m_change_guard = true;

                (this.baseControl as NWToolbarSliderBase).LargeChange = DoubleNoMinToControl(value);

                // Restore the previous value
                m_change_guard = old;
            }
        }

        protected override double ControlTickFrequency
        {
            get
            {
                return ControlToDoubleNoMin((this.baseControl as NWToolbarSliderBase).TickFrequency);
            }
            set
            {
                // Ensure that a changed value event is not called
                bool old = m_change_guard;
                m_change_guard = true;

                (this.baseControl as NWToolbarSliderBase).TickFrequency = DoubleNoMinToControl(value);

                // Restore the previous value
                m_change_guard = old;
            }
        }

        #endregion
    }
}
