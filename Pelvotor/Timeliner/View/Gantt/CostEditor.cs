using ILOG.Views.Windows.Forms;
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    // An editor which presents an up/down control for entering cost data <see cref="NumericEditor{NumericType}"/>
    class CostEditor : NumericEditor<double?>
    {
        public CostEditor()
        {
            // Customize properties of the UpDown.
            UpDownEditor.Increment = 1M;
            UpDownEditor.ThousandsSeparator = true;
            // The range spans every decimal, so any cost the control can hold passes the range
            // check.
            UpDownEditor.Maximum =  decimal.MaxValue;
            UpDownEditor.Minimum = decimal.MinValue;
            UpDownEditor.ValueChanged += UpDownEditor_ValueChanged;
        }

        // Calculate the number of decimal points in a decimal
        private int NumberDecimalPlaces(decimal dec)
        {
            // The invariant culture fixes the separator as '.', whatever the user's locale; for
            // example, 12.345 gives 3 and 12 gives 0.
            string str_val = Convert.ToString(dec, CultureInfo.InvariantCulture);

            // get the index of the separator
            int index = str_val.IndexOf(".");

            // Decimal separator found
            if (index >= 0)
            {
                // index is zero-based, so add one
                int decimalPlaces = index + 1;

                // return the rest of the string
                return str_val.Length - decimalPlaces;
            }
            else
            {
                return 0;
            }
        }

        private void UpDownEditor_ValueChanged(object sender, EventArgs e)
        {
            // The shown precision follows the value, so typed decimals are not rounded away.
            UpDownEditor.DecimalPlaces = NumberDecimalPlaces(UpDownEditor.Value);
        }

        /// double? version of typed value.
        protected override double? TypedValue
        {
            get
            {
                // Blank text means the cost is unset, which is returned as null.
                if (string.IsNullOrWhiteSpace(UpDownEditor.Text))
                {
                    return null;
                }
                return (double)(UpDownEditor.Value);
            }
            set
            {
                // Setting null throws, because value.Value is read whenever null differs from the
                // current value.
                if (value != (double)(UpDownEditor.Value))
                {
                    UpDownEditor.Value = (decimal)(value.Value);
                }
            }
        }

        /// When editing is started, set the control to match the value of the cell.  Inherits <see cref="NumericEditor{NumericType}"/>
        protected override Control WrappedGetEditorControl(TreeTable table, double? value, bool isSelected, int row, int column)
        {
            if (value != null)
            {
                TypedValue = value.Value; // Incoming type has to be nullable, don't remap this
            }
            else
            {
                // Resetting to zero and then blanking the text shows an unset cost as an empty
                // field.
                TypedValue = 0.0;
                UpDownEditor.Text = string.Empty;
            }

            UpDownEditor.Select(0, UpDownEditor.Text.Length);
            return UpDownEditor;
        }
    }
}
