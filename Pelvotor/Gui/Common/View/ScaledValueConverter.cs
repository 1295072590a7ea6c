/*
 * Converts a double by multiplying it by a scale read from the converter parameter, and converts
 * it back by dividing by that same scale. A round trip returns the original value for any nonzero
 * scale. The generic base's Convert and ConvertBack check and cast the arguments before these core
 * methods run.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	//Two-way converter which returns a value multiplied by the value supplied as the parameter.
   	[System.Windows.Data.ValueConversion(typeof(double), typeof(double))]
	public sealed class ScaledValueConverter : ValueConverterBase<double, double, object>
	{
		protected override bool ConvertCore(double value, Type targetType, object parameter, CultureInfo culture, out double output)
		{
			var scale = 1.0;
			if (parameter != null)
			{
				try
				{
					// The parameter is read with the invariant culture, so a XAML string such as
					// "0.5" yields 0.5 whatever the UI locale is. A parameter that cannot be
					// converted falls back to a scale of 1, which leaves the value unchanged.
					scale = System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
					scale = 1.0;
				}
			}

			output = value * scale;

			return true;
		}

		protected override bool ConvertBackCore(double value, Type targetType, object parameter, CultureInfo culture, out double output)
		{
			var scale = 1.0;
			if (parameter != null)
			{
				try
				{
					scale = System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
					scale = 1.0;
				}
			}

			// This is the inverse of ConvertCore: with parameter "2", Convert maps 10 to 20 and
			// this maps 20 back to 10.
			output = value / scale;

			return true;
		}
	}
}
