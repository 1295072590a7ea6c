/*
 * Hands every value back unchanged in both binding directions, ignoring target type, parameter and
 * culture, so a binding using it behaves as if it had no converter.
 */
using System.Windows.Data;
using System;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public class DebugConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return value;
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return value;
        }
    }
}
