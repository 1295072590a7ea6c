/*
 * Supplies a single InverseBooleanToHiddenConverter from XAML, together with the converter itself.
 * ProvideValue creates the converter on its first call and hands the same static instance to every
 * later use. The converter maps true to Hidden and false to Visible, which keeps the element's
 * layout space; converting back throws.
 */
using Autodesk.Pelvotor.Gui.Common.View;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	[MarkupExtensionReturnType(typeof(InverseBooleanToHiddenConverter))]
	public class InverseBooleanToHiddenConverterExtension : MarkupExtension
	{
		public InverseBooleanToHiddenConverterExtension() : base() { }
		/// <summary>
		/// Shared across all extension instances; it stays null until the first ProvideValue call.
		/// </summary>
		private static InverseBooleanToHiddenConverter m_converter;

		public override object ProvideValue(System.IServiceProvider serviceProvider)
		{
			if (m_converter == null)
				m_converter = new InverseBooleanToHiddenConverter();

			return m_converter;
		}
	}

	[ValueConversion(typeof(bool), typeof(Visibility))]
	public class InverseBooleanToHiddenConverter : ValueConverterBase<bool,Visibility,object>
	{
		protected override bool ConvertCore(bool value, Type targetType, object parameter, CultureInfo culture, out Visibility output)
		{
			output = Visibility.Visible;
			if (value)
			{
				output = Visibility.Hidden;
			}
			return true;
		}

		protected override bool ConvertBackCore(Visibility value, Type targetType, object parameter, CultureInfo culture, out bool output)
		{
			throw new NotImplementedException();
		}
	}
}
