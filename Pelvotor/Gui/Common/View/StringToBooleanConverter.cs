using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    ///     A <see cref="IValueConverter"/>> converter to convert a string to a bool based on an empty string.
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    public sealed class StringToBooleanConverter : ValueConverterBase<string, bool, object>
    {
        /// <summary>
        /// Performs the value conversion.
        /// </summary>
        /// <param name="value">The unconverted property value.</param>
        /// <param name="targetType">The type of the target property.</param>
        /// <param name="parameter">Binding parameter.</param>
        /// <param name="culture">The culture to be used in the converter.</param>
        /// <param name="output">The converted value.</param>
        protected override bool ConvertCore(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out bool output)
        {
            // Null and empty give false; any other string gives true, including one of only
            // spaces. Example: "" gives false, " " gives true.
            output = !string.IsNullOrEmpty(value);
            return true;
        }

        /// <summary>
        /// Performs the value conversion.
        /// </summary>
        /// <param name="value">The converted property value.</param>
        /// <param name="targetType">The type of the target property.</param>
        /// <param name="parameter">Binding parameter.</param>
        /// <param name="culture">The culture to be used in the converter.</param>
        /// <param name="output">The unconverted value.</param>
        protected override bool ConvertBackCore(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out string output)
        {
            // Only one-way bindings can use this converter; a two-way binding fails here when the
            // target value changes.
            throw new NotSupportedException("Not feasible to convert bool back to the same integer it began as");
        }
    }
}
