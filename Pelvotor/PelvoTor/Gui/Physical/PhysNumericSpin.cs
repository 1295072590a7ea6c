/*
 * Adapts a WinForms NumericUpDown to the range control contract. Value, SetRange, SetStep and
 * SetDecimalPlaces convert between double and the control's decimal, and the control's
 * ValueChanged event goes out through OnValueChanged as DoubleValueChangedArgs.
 */
using System;
using PelvoTor.Gui.Events;
namespace PelvoTor.Gui.Physical
{
    public class PhysNumericSpin : PhysRangeControl
    {
        protected override void SetBaseControl()
        {
            baseControl = new System.Windows.Forms.NumericUpDown();
        }

        protected override void SetControlStyle()
        {
            BaseCtrl.AutoSize = false;
            // Cuts the width to a third of the control's default and keeps its height, then locks
            // that as the minimum size.
            BaseCtrl.Size = new System.Drawing.Size(BaseCtrl.Width / 3, BaseCtrl.Height);
            BaseCtrl.MinimumSize = BaseCtrl.Size;
        }

        protected override void ConnectBaseControl()
        {
            System.Windows.Forms.NumericUpDown numSpin = baseControl as System.Windows.Forms.NumericUpDown;

            numSpin.ValueChanged += new EventHandler(this.OnValueChanged);

            // let base do the rest
            base.ConnectBaseControl();
        }

        public override void Init(Interface.ILogicalControl logic)
        {
            base.Init(logic);
        }

        #region PhysRangeControl Members
        public override Double Value
        {
            get
            {
                System.Windows.Forms.NumericUpDown numSpin = baseControl as System.Windows.Forms.NumericUpDown;

                return (Convert.ToDouble(numSpin.Value));
            }
            set
            {
                System.Windows.Forms.NumericUpDown numSpin = baseControl as System.Windows.Forms.NumericUpDown;
                // Convert.ToDecimal throws OverflowException for NaN, infinity or doubles beyond
                // decimal's range.
                decimal setVal = Convert.ToDecimal(value);
                // An unchanged value returns early, so setting the same number writes nothing to
                // the control.
                if (setVal == numSpin.Value)
                {
                    return;
                }
                // Out-of-range values are clamped, not rejected: with range 0 to 10, setting 15
                // stores 10 and setting -2 stores 0.
                if (setVal < numSpin.Minimum)
                {
                    numSpin.Value = numSpin.Minimum;
                    return;
                }
                else if (setVal > numSpin.Maximum)
                {
                    numSpin.Value = numSpin.Maximum;
                    return;
                }

                numSpin.Value = setVal;
            }
        }

        public override void SetRange(Double min, Double max)
        {
            System.Windows.Forms.NumericUpDown numSpin = baseControl as System.Windows.Forms.NumericUpDown;

            // Reversed bounds are swapped: SetRange(10, 0) gives Minimum 0 and Maximum 10, the
            // same as SetRange(0, 10).
            if (min > max)
            {
                numSpin.Minimum = Convert.ToDecimal(max);
                numSpin.Maximum = Convert.ToDecimal(min);
            }
            else
            {
                numSpin.Minimum = Convert.ToDecimal(min);
                numSpin.Maximum = Convert.ToDecimal(max);
            }
        }

        public override void SetStep(Double stepSize)
        {
            System.Windows.Forms.NumericUpDown numSpin = baseControl as System.Windows.Forms.NumericUpDown;

            // The step is passed on unchecked, and the same decimal conversion limits apply as in
            // the Value setter.
            numSpin.Increment = Convert.ToDecimal(stepSize);
        }

        public override void SetDecimalPlaces(int decPlaces)
        {
            System.Windows.Forms.NumericUpDown numSpin = baseControl as System.Windows.Forms.NumericUpDown;

            // Negative counts are ignored and leave the current number of decimal places in place.
            if (decPlaces >= 0)
            {
                numSpin.DecimalPlaces = decPlaces;
            }
        }
        #endregion

        public void OnValueChanged(object o, EventArgs e)
        {
            System.Windows.Forms.NumericUpDown numSpin = baseControl as System.Windows.Forms.NumericUpDown;
            // Reports the value the control now holds, converted back to double.
            OnBaseControlEvent(this, new DoubleValueChangedArgs(Convert.ToDouble(numSpin.Value)));
        }
    }
}
