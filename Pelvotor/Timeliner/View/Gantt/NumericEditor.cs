using ILOG.Views.Windows.Forms;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    // A parent class which holds a value and performs some validity checks.
    abstract class NumericEditor<NumericType> : ColumnCellEditor<NumericType>
    {
        public NumericEditor()
        {
            UpDownEditor = new NumericUpDown();
        }

        protected override bool IsValid
        {
            get
            {

                decimal val;
                // An empty or numeric input is valid when the value lies within the range;
                // any other input is invalid.
                if (string.IsNullOrWhiteSpace(UpDownEditor.Text)
                    || decimal.TryParse(UpDownEditor.Text, out val))
                {
                    if (UpDownEditor.Value <= UpDownEditor.Maximum
                      && UpDownEditor.Value >= UpDownEditor.Minimum)
                        return true;
                    return false;
                }
                return false;
            }
        }

        protected NumericUpDown UpDownEditor { get; private set; }
    }
}
