/*
 * Formats a DateTime as a string for WPF bindings, using an optional format string passed as the
 * converter parameter. As a markup extension, it gives XAML a static instance that is created on
 * first use and shared afterwards.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  [MarkupExtensionReturnType(typeof(DateTimeConverterExtension))]
  [ValueConversion(typeof(DateTime), typeof(String))]

  public class DateTimeConverterExtension : MarkupExtension, IValueConverter
  {
    private static DateTimeConverterExtension m_converter = null;

    #region MarkupExtension

    /// <summary>
    /// Creates the static instance lazily, so every later XAML use gets that same object.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (m_converter == null)
      {
        m_converter = new DateTimeConverterExtension();
      }
      return m_converter;
    }

    #endregion //MarkupExtension

    #region IValueConverter Members

    /// <summary>
    /// Null passes through as null. A non-DateTime value or a non-string parameter throws
    /// ArgumentException. With no parameter, the default ToString is used. Formatting follows the
    /// current thread culture, not the culture argument.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null)
      {
        return null;
      }
      else if (!(value is DateTime))
      {
        throw new ArgumentException("This converter only converts from DateTime to String types");
      }
      else if (parameter == null)
      {
        return ((DateTime)value).ToString();
      }
      else if (!(parameter is String))
      {
        throw new ArgumentException("This parameter should be String type");
      }
      else
      {
        return ((DateTime)value).ToString((string)parameter);
      }
    }

    /// <summary>
    /// Conversion is one way only, so calling this throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion //IValueConverter Members
  }
}
