/*
 * Converter that puts the converter parameter in front of a bound string and strips it again when
 * converting back. It comes with a markup extension that hands out one shared instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  /// <summary>
  /// A value converter that concatenates the parameter and value both ways
  /// </summary>
  [ValueConversion(typeof(string), typeof(string))]
  public sealed class PrependStringValueConverter: ValueConverterBase<string, string, string>
  {
    /// <summary>
    /// Example: parameter "ID: " and value "42" give "ID: 42". A null or empty parameter passes the
    /// value through unchanged, and every call reports success.
    /// </summary>
    protected override bool ConvertCore(string value, Type targetType, string parameter, CultureInfo culture, out string output)
    {
      if (String.IsNullOrEmpty(parameter))
      {
        output = value;
      }
      else
      {
        output = parameter + value;
      }
      return true;
    }

    protected override bool ConvertBackCore(string value, Type targetType, string parameter, CultureInfo culture, out string output)
    {
      if (String.IsNullOrEmpty(parameter))
      {
        output = value;
        return true;
      }
      if (value == null)
      {
        output = null;
        return true;
      }
      // Converting back requires the prefix: "ID: 42" gives "42", while "42" alone throws.
      if (!value.StartsWith(parameter))
      {
        throw new ArgumentException("The string doesn't start with the parameter and cannot be converted back");
      }

      output = value.Substring(parameter.Length);
      return true;
    }
  }

  [MarkupExtensionReturnType(typeof(PrependStringValueConverter))]
  public sealed class PrependStringConverterExtension: MarkupExtension
  {
    /// <summary>
    /// Created on the first ProvideValue and returned by every later use of the extension.
    /// </summary>
    private static PrependStringValueConverter m_converter;
    public PrependStringConverterExtension()
    {

    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (m_converter == null)
      {
        m_converter = new PrependStringValueConverter();
      }
      return m_converter;
    }
  }
}
