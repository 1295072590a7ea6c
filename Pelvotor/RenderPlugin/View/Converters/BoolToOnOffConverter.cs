// The program's own missing class BoolToOnOffConverter (no file held it; its markup extension
// BoolToOnOffConverterExtension stands), written from its name: a light's on/off flag shown as "On" or
// "Off" (the UI strings of those keys), and back.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Pelvotor.RenderPlugin.View.Converters
{
    public class BoolToOnOffConverter : IValueConverter
    {
        private static string On { get { return Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("On"); } }
        private static string Off { get { return Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Off"); } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? On : Off;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Equals(value as string, On, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
