// The program's own missing class UnitToVisibilityConverter (no file held it; its markup extension
// UnitToVisibilityConverterExtension stands), written from its name and the properties' units: a
// property's unit label shows only when it has a unit.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Pelvotor.RenderPlugin.View.Converters
{
    public class UnitToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
