/*
 * Converts between an enum value and a bool for binding: true when the value's text matches the
 * parameter's text, ignoring case, so one enum property can drive several radio-style controls.
 */
using System;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Clash
{
    public class EnumMatchToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return false;

            var checkValue = value.ToString();
            var targetValue = parameter.ToString();
            return checkValue.Equals(targetValue, StringComparison.InvariantCultureIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return Binding.DoNothing;

            var useValue = (bool)value;
            var targetValue = parameter.ToString();
            // Only a true value parses the parameter into targetType; false returns DoNothing, so
            // clearing one control leaves the enum unchanged.
            if (useValue)
                return Enum.Parse(targetType, targetValue);

            return Binding.DoNothing;
        }
    }
}
