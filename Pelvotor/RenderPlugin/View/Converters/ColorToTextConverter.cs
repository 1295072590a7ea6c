// The program's own missing class ColorToTextConverter (no file held it; its markup extension
// ColorToTextConverterExtension stands), written from its name and the values the light properties
// hold: a lamp colour shows its name, a colour its red, green and blue (0 to 255).
using System;
using System.Globalization;
using System.Windows.Data;
using Autodesk.Pelvotor.RenderPlugin.VM;

namespace Autodesk.Pelvotor.RenderPlugin.View.Converters
{
    public class ColorToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var lamp = value as NWLampColor;
            if (lamp != null)
                return lamp.Name;
            var color = value as Autodesk.Pelvotor.Api.Color;
            if (color != null)
                return string.Format(culture, "{0},{1},{2}", color.GetClampedByteValue(0), color.GetClampedByteValue(1), color.GetClampedByteValue(2));
            return value == null ? string.Empty : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
