using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  /// <summary>
  /// Helper markup extension for ScaledValueConverter, just so it
  /// can be used in the markup as an extension
  /// </summary>
  [MarkupExtensionReturnType(typeof(ScaledValueConverter))]
  public sealed class ScaledValueConverterExtension: MarkupExtension
  {
    private static ScaledValueConverter m_converter;
    public ScaledValueConverterExtension()
    {

    }

    /// <summary>
    /// One ScaledValueConverter instance is created lazily and shared by every markup use of this
    /// extension.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (m_converter == null)
      {
        m_converter = new ScaledValueConverter();
      }
      return m_converter;
    }
  }
}
