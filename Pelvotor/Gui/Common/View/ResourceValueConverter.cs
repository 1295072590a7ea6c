/*
 * Multi-binding converter that looks up a resource by key, starting from a given FrameworkElement.
 * It comes with a markup extension that supplies one shared converter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  /// <summary>
  /// Convert a FrameworkElement target to an localisable resource target
  /// </summary>
  public sealed class ResourceValueConverter: MultiValueConverterBase<object, object>
  {
    protected override bool ConvertCore(object[] values, Type targetType, object parameter, CultureInfo culture, out object output)
    {
      // Expects exactly two values, an element and a key. Any other count, a first value that is
      // not a FrameworkElement, or an unset key gives no result, which the base class turns into
      // UnsetValue.
      if (values.Length!=2)
      {
        output = null;
        return false;
      }

      var frameworkElement = values[0] as FrameworkElement;
      if (frameworkElement == null)
      {
        output = null;
        return false;
      }
      // The key comes from the second binding, so it can change at run time; FindResource throws,
      // rather than returning null, when no resource matches.
      var resource_key = values[1];
      if (resource_key == DependencyProperty.UnsetValue)
      {
        output = null;
        return false;
      }

      // Find the localised resource in the resources visible to the framework element from
      // the xaml file(s) loaded for its context
      output = frameworkElement.FindResource(resource_key);

      return true;
    }

    protected override object[] ConvertBackCore(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      // The lookup is one-way, so any binding that writes back fails here.
      throw new NotSupportedException();
    }
  }

  [MarkupExtensionReturnType(typeof(ResourceValueConverter))]
  public sealed class ResourceConverterExtension: MarkupExtension
  {
    private static ResourceValueConverter m_converter;
    public ResourceConverterExtension()
    {

    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (m_converter == null)
      {
        m_converter = new ResourceValueConverter();
      }
      return m_converter;
    }
  }
}
