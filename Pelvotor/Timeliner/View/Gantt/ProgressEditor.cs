using ILOG.Views.Windows.Forms;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    // An editor which presents an up/down control for entering 0 - 100% data.  <see cref="NumericEditor{NumericType}"/>
    class ProgressEditor : NumericEditor<float>
    {
        public ProgressEditor()
        {
            // Customize properties of the UpDown.
            UpDownEditor.Increment = 1M;
            // The control shows 0 to 100 percent, while the stored value is a fraction from 0 to
            // 1; for example, 0.25 is shown as 25.00.
            UpDownEditor.Maximum = 100M;
            UpDownEditor.Minimum = 0M;
            UpDownEditor.DecimalPlaces = 2;
        }

        /// float version of typed value.
        protected override float TypedValue
        {
            get
            {
                return (float)((float)(UpDownEditor.Value) / 100);
            }
            set
            {
                // A value outside 0 to 1 gives a control value outside 0 to 100, which
                // NumericUpDown rejects with an exception.
                if (value * 100 != (float)(UpDownEditor.Value))
                {
                    UpDownEditor.Value = (decimal)(value * 100);
                }
            }
        }

        /// When editing is started, set the control to match the value of the cell.  Inherits <see cref="NumericEditor{NumericType}"/>
        protected override Control WrappedGetEditorControl(TreeTable table, float value, bool isSelected, int row, int column)
        {
            TypedValue = value;
            UpDownEditor.Select(0, UpDownEditor.Text.Length);
            return UpDownEditor;
        }
    }
}
