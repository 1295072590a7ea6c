/*
 * WPF value converter that flattens multi-line text for one-line display by replacing each
 * Environment.NewLine with a space; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Roamer.UI
{
	public class SingleLineTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// For example, "Fix wall\r\nCheck door" becomes "Fix wall Check door" on Windows; a
			// non-string value fails the cast.
			return ((string)value).Replace(Environment.NewLine, " ");
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
