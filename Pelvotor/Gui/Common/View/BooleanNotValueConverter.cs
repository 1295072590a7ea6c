using System;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// BooleanNotValueConverter enabling use of NOT in Xaml
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public sealed class BooleanNotValueConverter : ValueConverterBase<bool, bool, object>
    {
        /// <summary>
        /// Performs the value conversion.
        /// </summary>
        /// <param name="value">The unconverted property value.</param>
        /// <param name="targetType">The type of the target property.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture to be used in the converter.</param>
        /// <param name="output">The converted value.</param>
        protected override bool ConvertCore(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out bool output)
        {
            // The value is negated in both directions, so two-way bindings round-trip: a true
            // source shows as false, and writing false back stores true.
            output = !value;
            return true;
        }

        /// <summary>
        /// Performs the value conversion.
        /// </summary>
        /// <param name="value">The converted property value.</param>
        /// <param name="targetType">The type of the target property.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture to be used in the converter.</param>
        /// <param name="output">The unconverted value.</param>
        protected override bool ConvertBackCore(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out bool output)
        {
            output = !value;
            return true;
        }
    }
}
