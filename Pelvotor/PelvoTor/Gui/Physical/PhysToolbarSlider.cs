using PelvoTor.Gui.Interface;
using PelvoTor.Gui.WinformsWrappers;
using System.Drawing;
using System;

namespace PelvoTor.Gui.Physical
{
    /// <summary>
    /// Physical implementation of LogSlider for use on Toolbars
    /// </summary>
    public class PhysToolbarSlider : PhysSlider
    {

        /// <summary>
        /// Sets BaseControl to a new NWToolbarSlider and does basic configuration set up
        /// </summary>
        protected override void SetBaseControl()
        {
            // Uses the same defaults as PhysSlider, except that no tick style is set on the
            // toolbar slider.
            NWToolbarSliderBase control = new NWToolbarSliderBase();
            control.SetRange(0, 100);
            control.SmallChange = 1;
            control.LargeChange = 0;
            control.Value = 0;
            this.baseControl = control;
        }

        /// <summary>
        /// Sets autosizing properties of the base control
        /// </summary>
        protected override void SetControlStyle()
        {
            NWToolbarSliderBase control = this.baseControl as NWToolbarSliderBase;
            control.AutoSize = false;
            // The control's current size becomes its minimum size.
            control.MinimumSize = control.Size;
        }

        /// <summary>
        /// This connects up the BaseControl to the physical control
        /// </summary>
        protected override void ConnectBaseControl()
        {
            // The class is checked before subscribing, so a base control of any other type is
            // never wired to OnValueChanged.
            if (this.baseControl != null)
            {
                NWToolbarSliderBase slider = this.baseControl as NWToolbarSliderBase;
                if (slider != null)
                {
                    slider.ValueChanged += new EventHandler(this.OnValueChanged);
                }
            }
            base.ConnectBaseControl();
        }

        #region Event Handlers
        /// <summary>
        /// Sets the value (scaled by the decimal precision)
        /// </summary>
        public override double Value
        {
            get
            {
                NWToolbarSliderBase slider = this.baseControl as NWToolbarSliderBase;
                // The integer is divided by the decimal-place scale; a stored 125 with scale 100
                // reads as 1.25.
                return (double)slider.Value / (double)this.scale;
            }
            set
            {
                NWToolbarSliderBase slider = this.baseControl as NWToolbarSliderBase;
                // Rounds to the nearest integer when scaling, so 0.29 with scale 100 becomes 29;
                // precision beyond the set decimal places is dropped.
                int newValue = (int)System.Math.Round(value * this.scale);
                // An unchanged scaled value is skipped so ValueChanged does not fire again.
                if (newValue == slider.Value)
                {
                    return;
                }
                // Values outside the range are clamped to the nearest limit.
                if (newValue < slider.Minimum)
                {
                    slider.Value = slider.Minimum;
                    return;
                }
                if (newValue > slider.Maximum)
                {
                    slider.Value = slider.Maximum;
                    return;
                }
                slider.Value = newValue;
            }
        }

        /// <summary>
        /// Sets the minimum and maximum values (both scaled by the decimal precision)
        /// </summary>
        /// <param name="min">Minimum Value</param>
        /// <param name="max">Maximum Value</param>
        public override void SetRange(double min, double max)
        {
            NWToolbarSliderBase slider = this.baseControl as NWToolbarSliderBase;
            // Reversed limits are swapped before they are applied.
            if (min > max)
            {
                slider.SetRange((int)System.Math.Round(max * this.scale), (int)System.Math.Round(min * this.scale));
            }
            else
            {
                slider.SetRange((int)System.Math.Round(min * this.scale), (int)System.Math.Round(max * this.scale));
            }
            if (slider.LargeChange == 0)
            {
                // A large step of 0 means unset and defaults to a tenth of the scaled span, for
                // example 100 for a span of 0 to 1000.
                slider.LargeChange = (slider.Maximum - slider.Minimum) / 10;
            }
            slider.TickFrequency = (slider.Maximum - slider.Minimum) / 10;
        }

        /// <summary>
        /// Sets the smallest step size(scaled by the decimal precision)
        /// </summary>
        /// <param name="stepSize">Smallest step Size</param>
        public override void SetStep(double stepSize)
        {
            NWToolbarSliderBase slider = this.baseControl as NWToolbarSliderBase;
            slider.SmallChange = (int)System.Math.Round(stepSize * this.scale);
        }

        /// <summary>
        /// Sets the largest step size (scaled by the decimal precision)
        /// </summary>
        /// <param name="stepSize">Largest step size</param>
        public override void SetLargeStep(double stepSize)
        {
            NWToolbarSliderBase slider = this.baseControl as NWToolbarSliderBase;
            slider.LargeChange = (int)System.Math.Round(stepSize * this.scale);
        }

        /// <summary>
        /// Sets how many decimal places of precision should be displayed
        /// </summary>
        /// <param name="decPlaces">Decimal Places of Precision</param>
        public override void SetDecimalPlaces(int decPlaces)
        {
            if (decPlaces >= 0)
            {
                NWToolbarSliderBase slider = this.baseControl as NWToolbarSliderBase;
                // The logical values are captured under the old scale and then reapplied
                // under the new one, the same way as in PhysSlider.
                double oldVal = Value;
                double min = (double)slider.Minimum / (double)this.scale;
                double max = (double)slider.Maximum / (double)this.scale;
                double stepSize = (double)slider.SmallChange / (double)this.scale;

                this.decimalPlaces = decPlaces;
                this.scale = (int)System.Math.Pow(10, this.decimalPlaces);

                SetRange(min, max);
                SetStep(stepSize);
                // Value is restored last so it is clamped against the rescaled range.
                Value = oldVal;
            }
        }

        /// <summary>
        /// Sets the orientation to horizontal or vertical
        /// Also changes the height/width as appropriate
        /// </summary>
        /// <param name="newOrientation">Horizontal or Vertical</param>
        public override void SetOrientation(NWOrientation newOrientation)
        {
            NWToolbarSliderBase slider = this.baseControl as NWToolbarSliderBase;
            switch (newOrientation)
            {
                case NWOrientation.Horizontal:
                    slider.Orientation = System.Windows.Forms.Orientation.Horizontal;
                    break;
                case NWOrientation.Vertical:
                    // Switching to vertical swaps width and height; switching back to horizontal
                    // leaves the size as it is.
                    Size oldSize = slider.Size;
                    slider.Orientation = System.Windows.Forms.Orientation.Vertical;
                    slider.Size = new Size(oldSize.Height, oldSize.Width);
                    break;
            }

        }

        /// <summary>
        /// Sends an event to the logical control saying the Value has changed
        /// </summary>
        /// <param name="o">The baseControl</param>
        /// <param name="e">Event args</param>
        public new void OnValueChanged(object o, EventArgs e)
        {
            // The declaration with new hides PhysSlider.OnValueChanged; reports the value scaled
            // back to logical units.
            OnBaseControlEvent(this, new Events.DoubleValueChangedArgs(Value));
        }
        #endregion
    }
}
