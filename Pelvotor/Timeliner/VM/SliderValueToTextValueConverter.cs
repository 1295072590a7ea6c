/*
 * Turns a slider's double into rounded text and parses text back to a double, through the two
 * hooks the generic converter base calls.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    [ValueConversion(typeof(double), typeof(string))]
    public class SliderValueToTextValueConverter : ValueConverterBase<double, string, object>
    {
        protected override bool ConvertCore(double value, Type targetType, object parameter, CultureInfo culture, out string output)
        {
            // Math.Round defaults to banker's rounding, so 2.5 gives "2" and 3.5 gives "4".
            output = Math.Round(value).ToString();
            return true;
        }


        protected override bool ConvertBackCore(string value, Type targetType, object parameter, CultureInfo culture, out double output)
        {
            // On unparseable text this returns false and output is 0.
            return Double.TryParse(value, out output);
        }
    }
}
