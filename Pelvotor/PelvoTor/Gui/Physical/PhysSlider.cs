using PelvoTor.Gui.Interface;
using PelvoTor.Gui.WinformsWrappers;
using System.Drawing;
using System;

namespace PelvoTor.Gui.Physical
{
    ///<summary>
    /// Physical implementation of LogSlider
    ///</summary>
    public class PhysSlider : PhysRangeControl
    {
        /// <summary>
        /// The trackbar holds integers, so every logical value is multiplied by this factor; with 2
        /// decimal places the scale is 100 and 1.25 is stored as 125.
        /// </summary>
        protected int scale = 1;
        protected int decimalPlaces;

        /// <summary>
        /// Sets BaseControl to a new NWTrackBar and does basic configuration set up
        /// </summary>
        protected override void SetBaseControl()
        {
            NWTrackBar control = new NWTrackBar();
            control.TickStyle = System.Windows.Forms.TickStyle.None;
            control.SetRange(0, 100);
            control.SmallChange = 1;
            // Zero marks the large step as unset, so the first SetRange computes a default of a
            // tenth of the span.
            control.LargeChange = 0;
            control.Value = 0;
            this.baseControl = control;
        }

        /// <summary>
        /// Sets autosizing properties of the base control
        /// </summary>
        protected override void SetControlStyle()
        {
            NWTrackBar control = this.baseControl as NWTrackBar;
            control.AutoSize = false;
            // The current size becomes the minimum so layout cannot shrink the bar below its
            // initial size once autosizing is off.
            control.MinimumSize = this.baseControl.Size;
        }

        /// <summary>
        /// This connects up the BaseControl to the physical control
        /// </summary>
        protected override void ConnectBaseControl()
        {
            NWTrackBar trackbar = this.baseControl as NWTrackBar;
            if (trackbar != null)
            {
                trackbar.ValueChanged += new EventHandler(this.OnValueChanged);
            }
            base.ConnectBaseControl();
        }

        /// <summary>
        /// Initializes the object from the initial state of the logical
        /// control.
        /// </summary>
        /// <param name="logic">The logical presentation side of this control.</param>
        public override void Init(ILogicalControl logic)
        {
            base.Init(logic);
            Logic.LogSlider sliderControl = logic as Logic.LogSlider;
            if (sliderControl != null)
            {
                // Orientation is applied after base.Init, so range and value are already in place
                // when the size is swapped.
                this.SetOrientation(sliderControl.Orientation);
            }
        }

        /// <summary>
        /// Handles events from the logical control
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">Event arguments</param>
        public override void EventReceiver(object sender, System.EventArgs e)
        {
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }

            Events.OrientationChangedArgs orientation = e as Events.OrientationChangedArgs;
            if (orientation != null)
            {
                SetOrientation(orientation.Orientation);
                return;
            }
            Events.StepChangeArgs step = e as Events.StepChangeArgs;
            if (step != null)
            {
                // Step events are intercepted here, ahead of the range-control base, so the small
                // or large type is honoured; the base would treat every step as a small step.
                if (step.Type == Events.StepType.Small)
                {
                    SetStep(step.StepSize);
                }
                else
                {
                    SetLargeStep(step.StepSize);
                }
                return;
            }

            base.EventReceiver(sender, e);
        }

        #region Event Handlers
        /// <summary>
        /// Sets the value (scaled by the decimal precision)
        /// </summary>
        public override double Value
        {
            get
            {
                NWTrackBar trackbar = this.baseControl as NWTrackBar;
                // Converts the stored integer back to a logical value: 125 with scale 100 reads as
                // 1.25.
                return (double)trackbar.Value / (double)this.scale;
            }
            set
            {
                NWTrackBar trackbar = this.baseControl as NWTrackBar;
                // The product is rounded to the nearest integer, so 1.259 with scale 100 becomes 126.
                int newValue = (int)System.Math.Round(value * this.scale);
                // Skipping an unchanged value avoids raising ValueChanged, and so an echo event,
                // to the logical control.
                if (newValue == trackbar.Value)
                {
                    return;
                }
                // Out-of-range values are clamped to the nearest limit instead of letting the
                // trackbar throw.
                if (newValue < trackbar.Minimum)
                {
                    trackbar.Value = trackbar.Minimum;
                    return;
                }
                if (newValue > trackbar.Maximum)
                {
                    trackbar.Value = trackbar.Maximum;
                    return;
                }
                trackbar.Value = newValue;
            }
        }

        /// <summary>
        /// Sets the minimum and maximum values (both scaled by the decimal precision)
        /// </summary>
        /// <param name="min">Minimum Value</param>
        /// <param name="max">Maximum Value</param>
        public override void SetRange(double min, double max)
        {
            NWTrackBar trackbar = this.baseControl as NWTrackBar;
            // Reversed limits are swapped so the trackbar always receives min <= max.
            if (min > max)
            {
                trackbar.SetRange((int)System.Math.Round(max * this.scale), (int)System.Math.Round(min * this.scale));
            }
            else
            {
                trackbar.SetRange((int)System.Math.Round(min * this.scale), (int)System.Math.Round(max * this.scale));
            }
            if (trackbar.LargeChange == 0)
            {
                // The default large step is a tenth of the span; integer division gives 0 when the
                // scaled span is under 10.
                trackbar.LargeChange = (trackbar.Maximum - trackbar.Minimum) / 10;
            }
            // Tick spacing is recomputed on every range change, always as a tenth of the span.
            trackbar.TickFrequency = (trackbar.Maximum - trackbar.Minimum) / 10;
        }

        /// <summary>
        /// Sets the smallest step size(scaled by the decimal precision)
        /// </summary>
        /// <param name="stepSize">Smallest step Size</param>
        public override void SetStep(double stepSize)
        {
            NWTrackBar trackbar = this.baseControl as NWTrackBar;
            trackbar.SmallChange = (int)System.Math.Round(stepSize * this.scale);
        }

        /// <summary>
        /// Sets the largest step size (scaled by the decimal precision)
        /// </summary>
        /// <param name="stepSize">Largest step size</param>
        public virtual void SetLargeStep(double stepSize)
        {
            NWTrackBar trackbar = this.baseControl as NWTrackBar;
            trackbar.LargeChange = (int)System.Math.Round(stepSize * this.scale);
        }

        /// <summary>
        /// Sets how many decimal places of precision should be displayed
        /// </summary>
        /// <param name="decPlaces">Decimal Places of Precision</param>
        public override void SetDecimalPlaces(int decPlaces)
        {
            if (decPlaces >= 0)
            {
                NWTrackBar trackbar = this.baseControl as NWTrackBar;
                // The logical values are read before the scale changes and are passed back under
                // the new scale. For example, going from 0 to 1 place turns a stored 100 into
                // 1000, so the value reads as 100 again.
                double oldVal = Value;
                double min = trackbar.Minimum / (double)this.scale;
                double max = trackbar.Maximum / (double)this.scale;
                double stepSize = trackbar.SmallChange / (double)this.scale;

                this.decimalPlaces = decPlaces;
                // Pow gives a double, and the cast to int limits precision; past 9 places the
                // factor no longer fits in an int.
                this.scale = (int)System.Math.Pow(10, this.decimalPlaces);

                SetRange(min, max);
                SetStep(stepSize);
                // Value is restored after the range so that clamping uses the rescaled limits.
                Value = oldVal;
            }
        }

        /// <summary>
        /// Sets the orientation to horizontal or vertical
        /// Also changes the height/width as appropriate
        /// </summary>
        /// <param name="newOrientation">Horizontal or Vertical</param>
        public virtual void SetOrientation(NWOrientation newOrientation)
        {
            NWTrackBar trackbar = this.baseControl as NWTrackBar;
            switch (newOrientation)
            {
                case NWOrientation.Horizontal:
                    trackbar.Orientation = System.Windows.Forms.Orientation.Horizontal;
                    break;
                case NWOrientation.Vertical:
                    // The width and height are swapped when switching to vertical, so a horizontal
                    // bar 100 by 45 becomes 45 by 100. Going back to horizontal does not swap them
                    // back.
                    Size oldSize = trackbar.Size;
                    trackbar.Orientation = System.Windows.Forms.Orientation.Vertical;
                    trackbar.Size = new Size(oldSize.Height, oldSize.Width);
                    break;
            }

        }

        /// <summary>
        /// Send an event to the logical control saying the Value has changed
        /// </summary>
        /// <param name="o">The baseControl (NWTrackbar)</param>
        /// <param name="e">Event args</param>
        public void OnValueChanged(object o, EventArgs e)
        {
            // Reports the unscaled logical value, not the raw trackbar integer.
            OnBaseControlEvent(this, new Events.DoubleValueChangedArgs(Value));
        }
        #endregion
    }
}
