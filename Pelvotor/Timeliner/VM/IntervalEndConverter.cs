using System;
using System.Globalization;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Given the width of the timeliner and the start & end of the timeliner timeline, convert a proportional value
    /// into an actual value. This uses the custom end and combines it with timeliner start to produce the end
    /// </summary>
    public class IntervalEndConverter : MultiValueConverterBase<double, object>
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
            // Index 3 is the task start and index 4 the custom duration added to it; missing
            // values default to DateTime and a zero TimeSpan.
            DateTime start = values[1] as DateTime? ?? new DateTime();
            DateTime end = values[2] as DateTime? ?? new DateTime();
            DateTime dateTime = values[3] as DateTime? ?? new DateTime();
            TimeSpan customEnd = values[4] as TimeSpan? ?? new TimeSpan();

            // calculate the data
            output = minWidth + ((width - minWidth * 2d) * ((dateTime.Ticks + customEnd.Ticks) - start.Ticks) / (end.Ticks - start.Ticks));

            // This is the start position computed as in IntervalStartConverter, so the end can be
            // kept from falling before it. Example: width 200, start 0, end 100 ticks, task at 50
            // gives 10 + 190 * 50 / 100 = 105.
            var output2 = (minWidth * 2d) + ((width - minWidth * 2d) * (dateTime.Ticks - start.Ticks) / (end.Ticks - start.Ticks));

            // reject output that is not a finite number
            if (double.IsNaN(output) || double.IsInfinity(output))
            {
                // Only a non-finite end fails the conversion; a non-finite start position is
                // handled separately below.
                output = 0;
                return false;
            }

            if (double.IsNaN(output2) || double.IsInfinity(output2))
            {
                // A non-finite start position falls back to zero so the end value is not pushed by
                // it.
                output2 = 0;
            }

            // when sorted, the timeaxis might be not correct after moving Slider i.e. start is more than end
            // just hide the timebar when output less than output2
            if (output < output2)
            {
                // Raising the end to the start position collapses the bar to zero length rather
                // than drawing it backwards.
                output = output2;
            }

            // Make sure we clamp the intervals appropriately
            if (output > width - minWidth)
            {
                // Clamping runs after the start comparison, so the end always stays within 10 and
                // width minus 5 even if the start position lay outside.
                output = width - minWidth;
            }
            else if (output < minWidth * 2d)
            {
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
            throw new NotSupportedException("Not feasible to convert a double back into the dates & widths used to create it");
        }
    }
}
