/*
 * The markup extension returns one shared converter instance. That converter ORs its inputs
 * through BooleanORMultiValueConverter, which ignores unset and non-bool values, and then maps the
 * bool through WPF's BooleanToVisibilityConverter. For example, inputs false and true give true,
 * which becomes Visible; false and false give Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	[MarkupExtensionReturnType(typeof(BooleanORMultiToVisibilityConverter))]
	public class BooleanORMultiToVisibilityConverterExtension : MarkupExtension
	{
		private static BooleanORMultiToVisibilityConverter s_converter;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (s_converter == null)
			{
				s_converter = new BooleanORMultiToVisibilityConverter();
			}
			return s_converter;
		}
	}
	public class BooleanORMultiToVisibilityConverter : MultiValueConverterBase<Visibility, object>
	{
		private static BooleanORMultiValueConverter s_boolOr = new BooleanORMultiValueConverter();

		private static System.Windows.Controls.BooleanToVisibilityConverter s_visConverter = new System.Windows.Controls.BooleanToVisibilityConverter();

		protected override bool ConvertCore(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture, out Visibility output)
		{
			object obj = s_boolOr.Convert(values, typeof(bool), parameter, culture);
			// A non-bool OR result makes the cast throw InvalidCastException. The catch then
			// reports failure with Visible as the output.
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
			// Visibility cannot be split back into the separate inputs, so ConvertBack always
			// throws.
			throw new NotImplementedException();
		}
	}
}
