using System;
using System.Globalization;
using System.Windows.Data;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.InteropHelper;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Shows a VariantData cell value as text, formatted in the file's units (one-way).
    /// </summary>
    public class VariantDataConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            VariantData data = value as VariantData;
            if (data == null)
                return value == null ? string.Empty : value.ToString();

            string text;
            // Falls back to ToString when PrettyPrint cannot format the value.
            return data.PrettyPrint(out text) ? text : data.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
