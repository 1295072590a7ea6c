/*
 * Maps an integer to true when it is greater than zero, for one-way bindings. Null maps to false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  [ValueConversion(typeof(int), typeof(bool))]
  public class IntToBooleanConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Zero and negative values give false. A boxed value that is not an int throws
      // InvalidCastException at the unboxing cast.
      if (value != null)
        return ((int)value) > 0;
      else
        return false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
