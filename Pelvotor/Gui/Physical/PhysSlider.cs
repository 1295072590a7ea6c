/*
 * Presents a double-valued range with a minimum, maximum and step on a WinForms trackbar whose
 * integer track always runs from 0 to m_slider_max. Values, small and large changes and tick
 * frequency pass through the ControlToDouble / DoubleToControl helpers, which scale linearly by
 * m_max - m_min. Every Control* setter raises m_change_guard while it writes to the trackbar, so
 * those writes are not echoed back. OnValueChanged handles the other ValueChanged events: it
 * stores the value and forwards a DoubleValueChangedArgs. Orientation, step and tick settings come
 * from the logic through Init and EventReceiver.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

namespace Autodesk.Pelvotor.Gui.Physical
{
    public class PhysSlider : PhysRangeControl
    {
        protected override void SetBaseControl()
        {
            NWTrackBar newBaseCtrl = new NWTrackBar();
            newBaseCtrl.TickStyle = TickStyle.None;
            // The track minimum must stay 0, because ControlToDouble and DoubleToControl measure
            // the integer position from 0.
            newBaseCtrl.SetRange(0, m_slider_max);
            baseControl = newBaseCtrl;

            //defaults
            SetRange(0.0, 1.0, 0.1);
            // The fields start at -1, so the default SetRange call above passes its equality
            // check. The stored value of -1 is then clamped to 0, and the step of 0.1 maps here to
            // 0.1 / 1 * 100000 = 10000 track units.
            ControlSmallChange = m_step;
            // Both increments match the default step stored by SetRange.
            ControlLargeChange = m_step;
            // This writes track position 0 under the guard, so no value event is raised during
            // construction.
            ControlValue = 0.0;
        }

        protected override void SetControlStyle()
        {
            var newBaseCtrl = baseControl as NWTrackBar;
            newBaseCtrl.AutoSize = false;
            // Locking the minimum size stops layout from shrinking the trackbar. SetOrientation
            // swaps this minimum when the slider is stood upright.
            newBaseCtrl.MinimumSize = baseControl.Size; //lock size
        }

        protected override void ConnectBaseControl()
        {
            var newBaseCtrl = baseControl as NWTrackBar;
            if (newBaseCtrl != null)
            {
                newBaseCtrl.ValueChanged += OnValueChanged; // PRECONDITION: newBaseCtrl.minimum = 0
            }

            base.ConnectBaseControl();
        }


        // interface overrides
        public override void Init(ILogicalControl logic)
        {
            // The base initialisation runs first. Only a LogSlider adds orientation and tick
            // settings; any other logic type gets just the base setup.
            base.Init(logic);
            var logSlider = logic as LogSlider;
            if (logSlider != null)
            {
                SetOrientation(logSlider.Orientation);
                ShowTickMarks = logSlider.ShowTicks;
                TickInterval = logSlider.TickInterval;
            }
        }

        /// <summary>
        /// Each argument type handled here returns early. Anything unrecognised falls through to
        /// the base receiver.
        /// </summary>
        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            var orientationChangedArgs = e as OrientationChangedArgs;
            if (orientationChangedArgs != null)
            {
                SetOrientation(orientationChangedArgs.Orientation);
                return;
            }

            var stepChangeArgs = e as StepChangeArgs;
            if (stepChangeArgs != null)
            {
                Step = stepChangeArgs.StepSize;
                return;
            }

            var sliderArgs = e as SliderArgs;
            if (sliderArgs != null)
            {
                NWTrackBar pCtrl = baseControl as NWTrackBar;
                switch (sliderArgs.Type)
                {
                    case SliderArgs.EventType.DisplayTicks:
                        // The casts unbox Value, so it must hold exactly a bool for DisplayTicks
                        // and exactly a double for TickInterval; any other boxed type throws
                        // InvalidCastException.
                        ShowTickMarks = (bool)sliderArgs.Value;
                        break;

                    case SliderArgs.EventType.TickInterval:
                        TickInterval = (double)sliderArgs.Value;
                        break;
                }
                return;
            }

            base.EventReceiver(sender, e);
        }
        // end interface

        public override double Value
        {
            get { return m_value; }
            // The value is clamped into [m_min, m_max], and a value equal to the current one is
            // ignored. Otherwise the value is stored and pushed to the track under the guard, so
            // no change event is raised. Example: with range 0..1, setting 1.5 stores 1 and moves
            // the track to 100000.
            set
            {
                if (value < m_min)
                {
                    value = m_min;
                }
                if (value > m_max)
                {
                    value = m_max;
                }
                if (value == m_value)
                {
                    return;
                }

                m_value = value;
                ControlValue = value;
            }
        }

        public override void SetRange(double min, double max, double step)
        {
            // If min and max both match the stored ones, the call returns before the step is
            // touched, so a new step passed with an unchanged range is not applied here; Step sets
            // it instead.
            if (m_min == min && m_max == max)
            {
                return;
            }

            m_min = min;
            m_max = max;
            // Assigning Value clamps the old value into the new range.
            if (Value < min)
            {
                Value = min;
            }
            if (Value > max)
            {
                Value = max;
            }

            m_step = step;
            ControlSmallChange = step;
            ControlLargeChange = step;
            // The track position is recomputed because the scale has changed. Example: value 0.5
            // sits at track 50000 in range 0..1, but at 5000 after the range becomes 0..10.
            ControlValue = m_value;
        }

        public override double Step
        {
            // The getter reads back the converted integer SmallChange, so it can differ from the
            // step that was set. Example: in range 0..1, a step of 0.123456 truncates to 12345
            // units and reads back as 0.12345.
            get { return ControlSmallChange; }
            set
            {
                if (value == m_step)
                {
                    return;
                }

                m_step = value;
                ControlSmallChange = value;
                ControlLargeChange = value;
            }
        }

        public override void SetDecimalPlaces(int decPlaces)
        {
            // do nothing
        }

        public virtual void SetOrientation(NWOrientation newOrientation)
        {
            NWTrackBar pCtrl = baseControl as NWTrackBar;
            // Orientation values other than these two leave the trackbar unchanged.
            switch (newOrientation)
            {
                case NWOrientation.Horizontal:
                    pCtrl.Orientation = System.Windows.Forms.Orientation.Horizontal;
                    break;

                case NWOrientation.Vertical:
                    {
                        var prevSize = pCtrl.Size;
                        pCtrl.Orientation = System.Windows.Forms.Orientation.Vertical;
                        // Width and height are swapped so a horizontal-shaped slider keeps its
                        // length when stood on end; the minimum size locked by the style step is
                        // swapped with them. Switching back to horizontal does not swap them again.
                        pCtrl.MinimumSize = new Size(prevSize.Height, prevSize.Width);
                        pCtrl.Size = new Size(prevSize.Height, prevSize.Width);
                        break;
                    }
            }
        }

        public virtual bool ShowTickMarks
        {
            get
            {
                NWTrackBar pCtrl = baseControl as NWTrackBar;
                // Ticks count as shown for any style except None. The setter uses only BottomRight
                // for true.
                return pCtrl.TickStyle != TickStyle.None;
            }
            set
            {
                NWTrackBar pCtrl = baseControl as NWTrackBar;
                if (value)
                {
                    pCtrl.TickStyle = TickStyle.BottomRight;
                }
                else
                {
                    pCtrl.TickStyle = TickStyle.None;
                }
            }
        }

        public virtual double TickInterval
        {
            get { return m_tick_interval; }
            set
            {
                // The interval is converted with the range in force at this moment, and SetRange
                // does not convert it again. Example: range 0..1 with interval 0.1 gives a tick
                // frequency of 10000.
                if (m_tick_interval == value)
                {
                    return;
                }

                m_tick_interval = value;
                ControlTickFrequency = value;
            }
        }

        public void OnValueChanged(object o, EventArgs e)
        {
            if (m_change_guard)
            {
                return;
            }

            // The value comes straight from the track without going through the Value setter, so
            // no clamping or equality check applies. Example: with range -1..1, track position
            // 25000 becomes 0.25 * 2 - 1 = -0.5.
            m_value = ControlValue;
            OnBaseControlEvent(this, new DoubleValueChangedArgs(Value));
        }

        // PRECONDITION: pCtrl.minimum = 0
        protected virtual double ControlValue
        {
            // The integer position is mapped back to a double as position / m_slider_max * (m_max
            // - m_min) + m_min.
            get
            {
                return ControlToDouble((baseControl as NWTrackBar).Value);
            }
            set
            {
                // The previous guard state is restored rather than cleared, so a write nested
                // inside another guarded write leaves the outer guard raised.
                bool guard = m_change_guard;
                m_change_guard = true; // to stop update event
                (baseControl as NWTrackBar).Value = DoubleToControl(value);
                m_change_guard = guard;
            }
        }

        protected virtual double ControlSmallChange
        {
            get
            {
                return ControlToDoubleNoMin((baseControl as NWTrackBar).SmallChange);
            }
            set
            {
                bool guard = m_change_guard;
                m_change_guard = true; // to stop update event
                (baseControl as NWTrackBar).SmallChange = DoubleNoMinToControl(value);
                m_change_guard = guard;
            }
        }

        protected virtual double ControlLargeChange
        {
            get
            {
                return ControlToDoubleNoMin((baseControl as NWTrackBar).LargeChange);
            }
            set
            {
                bool guard = m_change_guard;
                m_change_guard = true; // to stop update event
                (baseControl as NWTrackBar).LargeChange = DoubleNoMinToControl(value);
                m_change_guard = guard;
            }
        }

        protected virtual double ControlTickFrequency
        {
            get
            {
                return ControlToDoubleNoMin((baseControl as NWTrackBar).TickFrequency);
            }
            set
            {
                bool guard = m_change_guard;
                m_change_guard = true; // to stop update event
                (baseControl as NWTrackBar).TickFrequency = DoubleNoMinToControl(value);
                m_change_guard = guard;
            }
        }

        /// <summary>
        /// This converts distances such as step or tick spacing, so m_min is not subtracted. The
        /// cast truncates toward zero.
        /// </summary>
        protected int DoubleNoMinToControl(double value)
        {
            return (int)ApplyScale(RemoveScale(value, 0.0, m_max - m_min), 0.0, m_slider_max);
        }

        protected int DoubleToControl(double value)
        {
            // Example: with range 2..4, the value 3 gives (3 - 2) / 2 * 100000 = 50000.
            return (int)ApplyScale(RemoveScale(value, m_min, m_max - m_min), 0.0, m_slider_max);
        }

        protected double ControlToDouble(int value)
        {
            return ApplyScale(RemoveScale(value, 0.0, m_slider_max), m_min, m_max - m_min);
        }

        protected double ControlToDoubleNoMin(int value)
        {
            return ApplyScale(RemoveScale(value, 0.0, m_slider_max), 0.0, m_max - m_min);
        }

        private double ApplyScale(double value, double min, double range)
        {
            return value * range + min;
        }

        private double RemoveScale(double value, double min, double range)
        {
            // A zero range, where min equals max, maps every input to 0 instead of dividing by
            // zero.
            if (range == 0.0)
            {
                return 0.0;
            }

            return (value - min) / range;
        }

        protected bool m_change_guard = false;

        // member variables
        private double m_min = -1;  // to take advantage of the ctrl precision
        /// <summary>
        /// The -1 starting values differ from the defaults SetRange(0.0, 1.0, 0.1) sets, so that
        /// first call is not skipped as unchanged.
        /// </summary>
        private double m_max = -1;  // to take advantage of the ctrl precision
        private double m_value = -1;  // to take advantage of the ctrl precision
        private double m_step = -1;  // to take advantage of the ctrl precision
        private double m_tick_interval = -1;  // to take advantage of the ctrl precision

        /// <summary>
        /// This is the number of integer track units across the full double range, which sets the
        /// slider's resolution.
        /// </summary>
        protected const int m_slider_max = 100000;
    }
}
