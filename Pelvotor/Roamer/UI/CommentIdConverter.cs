/*
 * WPF value converter that shows a comment id of zero as "..." and returns every other value
 * unchanged; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Roamer.UI
{
	public class CommentIdConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (ulong.TryParse(value.ToString(), out ulong commentId))
			{
				// For example, a bound id of 0 displays "...", while 42 or the text "abc" is
				// returned as given.
				if (commentId == 0)
				{
					return "...";
				}
			}

			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
