using System;
using System.Globalization;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Given the width of the timeliner and the start & end of the timeliner timeline, convert a proportional value
    /// into an actual value.
    /// </summary>
    public class IntervalStartConverter : MultiValueConverterBase<double, object>
    {
        /// <summary>
        /// Convert double to objects
        /// </summary>
        /// <param name="values">Object array</param>
        /// <param name="targetType">Type of target</param>
        /// <param name="parameter">Parameter override</param>
        /// <param name="culture">Value culture information</param>
        /// <param name="output">Return value</param>
        /// <returns>If first attempt at conversion succeeded</returns>
        protected override bool ConvertCore(object[] values, Type targetType, object parameter, CultureInfo culture, out double output)
        {
            // min width is 5
            double minWidth = 5d;

            // get the data
            double width = (double)values[0];
            // A missing or non-DateTime value becomes the default DateTime, so a null start, end
            // or task date still yields a number instead of throwing.
            DateTime start = values[1] as DateTime? ?? new DateTime();
            DateTime end = values[2] as DateTime? ?? new DateTime();
            DateTime dateTime = values[3] as DateTime? ?? new DateTime();

            // calculate the data
            output = (minWidth * 2d) + ((width - minWidth * 2d) * (dateTime.Ticks - start.Ticks) / (end.Ticks - start.Ticks));

            // reject output that is not a finite number
            if (double.IsNaN(output) || double.IsInfinity(output))
            {
                // Equal start and end ticks divide by zero; NaN or infinity is reported as a
                // failed conversion with zero output.
                output = 0;
                return false;
            }

            // Make sure we clamp the intervals appropriately
            if (output > width - minWidth)
            {
                // The right edge stays one margin in from the width; with width 200 the position
                // never exceeds 195.
                output = width - minWidth;
            }
            else if (output < minWidth * 2d)
            {
                // The left edge sits two margins in, at 10; a task before the timeline start lands
                // there.
                output = minWidth * 2d;
            }

            // return true
            return true;
        }

        /// <summary>
        /// This function is not implemented
        /// </summary>
        /// <param name="value">Ignored</param>
        /// <param name="targetTypes">Ignored</param>
        /// <param name="parameter">Ignored</param>
        /// <param name="culture">Ignored</param>
        /// <returns>Ignored</returns>
        protected override object[] ConvertBackCore(double value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Width, start and end cannot be recovered from a single position.
            throw new NotSupportedException("Not feasible to convert a double back into the dates & widths used to create it");
        }
    }
}
