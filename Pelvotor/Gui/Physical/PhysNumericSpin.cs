/*
 * Backs a range control with a NumericUpDown, converting between the logic's double values and the
 * control's decimal ones. The Value setter clamps into Minimum..Maximum. Each change of the
 * control's value, from the user or from that setter, is reported back as DoubleValueChangedArgs
 * through OnValueChanged.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Physical
{
    public class PhysNumericSpin : PhysRangeControl
    {
        protected override void SetBaseControl() {
            baseControl = new NumericUpDown();
        }

        protected override void SetControlStyle()
        {
            BaseCtrl.AutoSize = false;
            // The spin box is cut to a third of its width, with auto-sizing off and that size as
            // its minimum.
            BaseCtrl.Size = new Size(BaseCtrl.Width / 3, BaseCtrl.Height);
            BaseCtrl.MinimumSize = BaseCtrl.Size;
        }

        protected override void ConnectBaseControl() {
            NumericUpDown numControl =  baseControl as NumericUpDown;
            numControl.ValueChanged += OnValueChanged;

            base.ConnectBaseControl();
        }

        public override void Init(ILogicalControl logic) {
            base.Init (logic);
        }

        public override double Value {
            get {
                NumericUpDown numControl = baseControl as NumericUpDown;
                return Convert.ToDouble (numControl.Value);
            }

            set {
                NumericUpDown numControl = baseControl as NumericUpDown;

                // Convert.ToDecimal throws OverflowException for NaN, infinities or magnitudes
                // beyond the decimal range.
                decimal dec = Convert.ToDecimal (value);

                if (dec == numControl.Value)
                    return; // Make sure we don't trigger an event for change that hasn't happened!

                // Out-of-range values are clamped because NumericUpDown rejects a Value outside
                // its bounds: with a range of 0 to 10, setting 15 stores 10 and setting -3 stores
                // 0.
                if (dec < numControl.Minimum) {
                    numControl.Value = numControl.Minimum;
                }
                else {
                    if (dec > numControl.Maximum) {
                        numControl.Value = numControl.Maximum;
                    }
                    else {
                        numControl.Value = dec;
                    }
                }
            }
        }

        public override void SetRange(double min, double max, double step) {
            NumericUpDown numControl = baseControl as NumericUpDown;

            // Reversed bounds are swapped; SetRange(10, 0, s) gives a range of 0 to 10. The step
            // argument sets the increment.
            numControl.Increment = Convert.ToDecimal (step);
            if (min > max) {
                // Swap values (NUM did not like it if max < min)
                numControl.Minimum = Convert.ToDecimal (max);
                numControl.Maximum = Convert.ToDecimal (min);
            }
            else {
                numControl.Minimum = Convert.ToDecimal (min);
                numControl.Maximum = Convert.ToDecimal (max);
            }
        }

        public override double Step {
            get {
                NumericUpDown numControl = baseControl as NumericUpDown;
                return Convert.ToDouble (numControl.Increment);
            }

            set {
                NumericUpDown numControl = baseControl as NumericUpDown;
                numControl.Increment = Convert.ToDecimal(value);
            }
        }

        public override void SetDecimalPlaces(int decPlaces) {
            NumericUpDown numControl = baseControl as NumericUpDown;
            // Negative counts are ignored, leaving the previous number of decimal places.
            if (decPlaces >=0)
                numControl.DecimalPlaces = decPlaces;
        }

        public void OnValueChanged(object o, EventArgs e) {
            NumericUpDown numControl = baseControl as NumericUpDown;

            // The double reported is read back from the control, so after a clamped set it is the
            // clamped value, not the one requested.
            OnBaseControlEvent(this, new DoubleValueChangedArgs(Convert.ToDouble(numControl.Value)));
        }
    }
}
