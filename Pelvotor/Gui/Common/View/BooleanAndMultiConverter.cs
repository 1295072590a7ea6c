/*
 * The markup extension hands one lazily created converter to every use. That converter ANDs its
 * inputs through BooleanAndMultiValueConverter and maps the resulting bool with WPF's
 * BooleanToVisibilityConverter, so true becomes Visible and false becomes Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	[MarkupExtensionReturnType(typeof(BooleanAndMultiToVisibilityConverter))]
	public class BooleanAndMultiToVisibilityConverterExtension : MarkupExtension
	{
		private static BooleanAndMultiToVisibilityConverter s_converter;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (s_converter == null)
			{
				s_converter = new BooleanAndMultiToVisibilityConverter();
			}
			return s_converter;
		}
	}
	public class BooleanAndMultiToVisibilityConverter : MultiValueConverterBase<Visibility, object>
	{
		private static BooleanAndMultiValueConverter s_boolAnd = new BooleanAndMultiValueConverter();

		private static BooleanToVisibilityConverter s_visConverter = new BooleanToVisibilityConverter();

		protected override bool ConvertCore(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture, out Visibility output)
		{
			object obj = s_boolAnd.Convert(values, typeof(bool), parameter, culture);
			try
			{
				bool value = (bool)obj;
				output = (Visibility)s_visConverter.Convert(value, targetType, parameter, culture);
				return true;
			}
			catch (InvalidCastException)
			{
			}
			output = Visibility.Visible;
			return false;
		}

		protected override object[] ConvertBackCore(Visibility value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// Converting back is not supported, so any two-way binding attempt throws.
			throw new NotImplementedException();
		}
	}
}
