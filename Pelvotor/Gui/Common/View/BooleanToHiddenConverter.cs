/*
 * Binding converter that shows an element for true and hides it for false; Hidden keeps the
 * element's layout space, unlike Collapsed, and converting back throws, so it suits one-way
 * bindings only.
 */
using Autodesk.Pelvotor.Gui.Common.View;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	[ValueConversion(typeof(bool), typeof(Visibility))]
	public class BooleanToHiddenConverter : ValueConverterBase<bool,Visibility,object>
	{
		protected override bool ConvertCore(bool value, Type targetType, object parameter, CultureInfo culture, out Visibility output)
		{
			output = Visibility.Visible;
			if (!value)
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
