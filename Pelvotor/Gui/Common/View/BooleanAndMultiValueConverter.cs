using System;
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    ///     BooleanAndMultiValueConverter
    /// </summary>
    public class BooleanAndMultiValueConverter : MultiValueConverterBase<bool, object>
    {
        /// <summary>
        /// Performs the value conversion.
        /// </summary>
        /// <param name="values">The unconverted property values.</param>
        /// <param name="targetType">The type of the target property.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture to be used in the converter.</param>
        /// <param name="output">The converted value.</param>
        protected override bool ConvertCore(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture, out bool output)
        {
            // result records whether a false was seen, and output is its negation.
            bool result = false;
            bool anyBool = false;
            foreach (object value in values)
            {
                // Only boxed bools count; null, UnsetValue and other types are skipped. Example:
                // {true, UnsetValue, false} gives false, and {true, "x"} gives true.
                if (value != null && (value != DependencyProperty.UnsetValue) && (value.GetType() == typeof(bool)))
                {
                    anyBool = true;
                    bool boolValue = (bool)value;
                    if (!boolValue)
                    {
                        result = true;
                        break;
                    }
                }
            }

            // If there is no bool at all, output is false and false is returned.
            if (anyBool)
            {
                output = !result;
                return true;
            }

            output = false;
            return false;
        }

        /// <summary>
        /// Performs the value conversion.
        /// </summary>
        /// <param name="value">The converted property value.</param>
        /// <param name="targetTypes">The types of the target properties.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture to be used in the converter.</param>
        protected override object[] ConvertBackCore(bool value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Every source receives the same value. Example: true with two targets gives {true,
            // true}.
            return Array.ConvertAll(targetTypes, t => (object)value);
        }
    }
}
