using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    ///     A <see cref="IValueConverter"/>> converter to convert a string to a visibility value based on an empty string.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Visibility))]
    public sealed class StringToVisibilityConverter : ValueConverterBase<string, Visibility, object>
    {
        /// <summary>
        /// Performs the value conversion.
        /// </summary>
        /// <param name="value">The unconverted property value.</param>
        /// <param name="targetType">The type of the target property.</param>
        /// <param name="parameter">Binding parameter.</param>
        /// <param name="culture">The culture to be used in the converter.</param>
        /// <param name="output">The converted value.</param>
        protected override bool ConvertCore(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out Visibility output)
        {
            // Null and empty collapse the element so it takes no layout space. A string of only
            // spaces still counts as content and shows it.
            if (string.IsNullOrEmpty(value))
            {
                output = Visibility.Collapsed;
            }
            else
            {
                output = Visibility.Visible;
            }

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
        protected override bool ConvertBackCore(Visibility value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out string output)
        {
            // Only one-way bindings can use this converter; a two-way binding fails here when the
            // target value changes.
            throw new NotSupportedException("Not feasible to convert bool back to the same integer it began as");
        }
    }
}
