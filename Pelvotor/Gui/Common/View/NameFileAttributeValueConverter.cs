using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  /// <summary>
  /// Convert values stored in a attributed object to their corresponding name field values
  /// </summary>
  [ValueConversion(typeof (object), typeof(string))]
  public sealed class NameFileAttributeValueConverter: ValueConverterBase<object, string, object>
  {
    protected override bool ConvertCore(object value, Type targetType, object parameter, CultureInfo culture, out string output)
    {
      if (value == null)
      {
        output = null;
        return false;
      }
      // Any non-null object reaches FetchFrom; null reports failure so the binding uses its
      // fallback.
      output = NameFileDescriptionAttribute.FetchFrom(value);
      return true;
    }

    protected override bool ConvertBackCore(string value, Type targetType, object parameter, CultureInfo culture, out object output)
    {
      // The mapping is one way: a localised name cannot be turned back into the attributed object.
      throw new NotSupportedException("Can't convert from localised name back to attributed object");
    }
  }

  /// <summary>
  /// Helper markup extension for NameFileAttributeValueConverter, just so it
  /// can be used in the markup as an extension
  /// </summary>
  [MarkupExtensionReturnType(typeof(NameFileAttributeValueConverter))]
  public sealed class NameFileAttributeConverterExtension: MarkupExtension
  {
    // Converter to get the name from an attributed object
    private static NameFileAttributeValueConverter m_converter;
    public NameFileAttributeConverterExtension()
    {

    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      // One converter instance is shared by every markup use; it holds no state, so sharing is
      // harmless.
      if (m_converter == null)
      {
        m_converter = new NameFileAttributeValueConverter();
      }
      return m_converter;
    }
  }
}
