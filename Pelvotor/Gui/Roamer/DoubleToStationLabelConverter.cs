// The program's own missing class DoubleToStationLabelConverter (no file held it), written from its callers
// (the civil alignment panel's resources): shows a station as a station label, major stations and the
// distance past the last one ("12+34.50" for 1234.5, a major station every 100 units).
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class DoubleToStationLabelConverter : IValueConverter
    {
        /// <summary>The view model of the panel the labels are shown in.</summary>
        public CivilAlignmentVM VM { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double))
                return string.Empty;
            double station = (double)value;
            double major = Math.Floor(station / StationLabelVM.MajorStationInterval);
            double rest = station - major * StationLabelVM.MajorStationInterval;
            return string.Format(culture, "{0}+{1:00.00}", major, rest);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value as string;
            if (text == null)
                return null;
            string[] parts = text.Split('+');
            double major, rest;
            if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, culture, out major) && double.TryParse(parts[1], NumberStyles.Float, culture, out rest))
                return major * StationLabelVM.MajorStationInterval + rest;
            double station;
            return double.TryParse(text, NumberStyles.Float, culture, out station) ? (object)station : null;
        }
    }
}
