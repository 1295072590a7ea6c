using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    ///     A <see cref="IValueConverter"/>> converter from a <see cref="System.Drawing.Color" /> to a 
    ///     <see cref="System.Windows.Media.SolidColorBrush"/> using the built in color property converter.
    /// </summary>
    [ValueConversion(typeof(System.Drawing.Color), typeof(SolidColorBrush))]
    public class ColorToBrushValueConverter : ValueConverterBase<System.Drawing.Color, SolidColorBrush, object>
    {
        /// <summary>
        /// Performs the value conversion.
        /// </summary>
        /// <param name="value">The unconverted property value.</param>
        /// <param name="targetType">The type of the target property.</param>
        /// <param name="parameter">Binding parameter.</param>
        /// <param name="culture">The culture to be used in the converter.</param>
        /// <param name="output">The converted value.</param>
        protected override bool ConvertCore(System.Drawing.Color value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out SolidColorBrush output)
        {
            // Alpha is dropped because FromRgb makes the color opaque: ARGB(128, 255, 0, 0)
            // becomes opaque red.
            Color colValue = Color.FromRgb(value.R, value.G, value.B);
            output = new SolidColorBrush(colValue);
            // Each conversion creates a new brush. Freezing makes it immutable and usable from any
            // thread.
            output.Freeze();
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
        protected override bool ConvertBackCore(SolidColorBrush value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out System.Drawing.Color output)
        {
            // Only one-way bindings can use this converter; a two-way binding fails here when the
            // target value changes.
            throw new NotSupportedException();
        }
    }
}
