/*
 * Supplies two XAML value converters, each exposed through a markup extension so XAML can use it
 * inline without declaring a resource. Each extension lazily creates one converter in a static
 * field and returns that same instance on every ProvideValue call. DoubleToGridLengthConverter
 * turns a double into a Syncfusion GridDataControlLength and reads it back through Value.
 * DoubleToScaleConverter renders a double as a "1 : n" scale string and converts one way only.
 */
using Autodesk.Pelvotor.Gui.Common.View;
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
  [MarkupExtensionReturnType(typeof(DoubleToGridLengthConverter))]
  public sealed class DoubleToGridLengthExtension : MarkupExtension
  {
    /// <summary>
    /// Shared by every DoubleToGridLengthExtension instance and created on the first ProvideValue
    /// call.
    /// </summary>
    private static DoubleToGridLengthConverter m_converter = null;

    public DoubleToGridLengthExtension()
    {
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (m_converter == null)
      {
        m_converter = new DoubleToGridLengthConverter();
      }
      return m_converter;
    }
  }

  [ValueConversion(typeof(double),
    typeof(Syncfusion.Windows.Controls.Grid.GridDataControlLength))]
  public sealed class DoubleToGridLengthConverter :
    ValueConverterBase<double,
      Syncfusion.Windows.Controls.Grid.GridDataControlLength,
      object>
  {
    protected override bool ConvertCore(double value, Type targetType,
      object parameter, System.Globalization.CultureInfo culture,
      out Syncfusion.Windows.Controls.Grid.
      GridDataControlLength output)
    {
      // Wraps the double directly; ConvertBackCore reverses this by reading Value.
      output = new Syncfusion.Windows.Controls.Grid.
        GridDataControlLength(value);
      return true;
    }

    protected override bool ConvertBackCore(
      Syncfusion.Windows.Controls.Grid.
      GridDataControlLength value, Type targetType, object parameter,
      System.Globalization.CultureInfo culture, out double output)
    {
      output = value.Value;
      return true;
    }
  }

  [MarkupExtensionReturnType(typeof(DoubleToScaleConverter))]
  public sealed class DoubleToScaleConverterExtension : MarkupExtension
  {
    private static DoubleToScaleConverter m_converter = null;

    public DoubleToScaleConverterExtension()
    {
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (m_converter == null)
      {
        m_converter = new DoubleToScaleConverter();
      }
      return m_converter;
    }
  }

  [ValueConversion(typeof(double), typeof(string))]
  public sealed class DoubleToScaleConverter
    : ValueConverterBase<double, string, object>
  {
    protected override bool ConvertCore(
      double value, Type targetType, object parameter,
      System.Globalization.CultureInfo culture, out string output)
    {
      // The format sections are positive; negative; zero, each with six decimals and group
      // separators, so 1234.5 gives "1 : 1,234.500000". No format provider is passed, so the
      // separators follow the current culture.
      output = string.Format("1 : {0:#,##0.000000; -#,##0.000000; 0.000000}"
        , value);
      return true;
    }

    protected override bool ConvertBackCore(string value, Type targetType, object parameter,
      System.Globalization.CultureInfo culture, out double output)
    {
      // One-way: a scale string is never parsed back into a double.
      throw new NotSupportedException();
    }
  }
}
