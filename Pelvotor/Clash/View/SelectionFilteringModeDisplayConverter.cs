/*
 * Turns SelectionFilteringMode values into localized text for bindings. One converter gives
 * display text and the other gives description text, and both look it up by key through
 * ClashDockPane.GetLocalisedString. Both are one-way, because converting back throws
 * NotSupportedException. Each converter has a markup extension that hands out one shared static
 * instance, so every markup use of that extension gets the same object rather than a new
 * converter.
 */
using System;
using System.Globalization;
using Autodesk.Pelvotor.Api.Interop;
using System.Windows.Markup;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Clash.View
{
  public class SelectionFilteringModeDisplayConverter : ValueConverterBase<SelectionFilteringMode, string, object>
  {
    /// <summary>
    /// Maps each of the three modes to its own resource key and returns true after setting output;
    /// Any uses the key spelled with or.
    /// </summary>
    protected override bool ConvertCore(SelectionFilteringMode value, Type targetType, object parameter, CultureInfo culture, out string output)
    {
      switch (value)
      {
        case SelectionFilteringMode.None:
          output = ClashDockPane.GetLocalisedString("selection_filter_none_combo");
          return true;
        case SelectionFilteringMode.And:
          output = ClashDockPane.GetLocalisedString("selection_filter_and_combo");
          return true;
        case SelectionFilteringMode.Any:
          output = ClashDockPane.GetLocalisedString("selection_filter_or_combo");
          return true;
        default:
          // Any other value, such as an integer cast to the enum outside its three members, is
          // rejected rather than shown as blank text.
          throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Selection filter text is display-only; a binding that tries to write back fails with
    /// NotSupportedException.
    /// </summary>
    protected override bool ConvertBackCore(string value, Type targetType, object parameter, CultureInfo culture, out SelectionFilteringMode output)
    {
      throw new NotSupportedException();
    }
  }

  public class SelectionFilteringModeDisplayConverterExtension : MarkupExtension
  {
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return s_converter;
    }

    /// <summary>
    /// Created once for the type and returned by every ProvideValue call, whatever service provider
    /// is passed in.
    /// </summary>
    private static readonly SelectionFilteringModeDisplayConverter s_converter = new SelectionFilteringModeDisplayConverter();

  }

  public class SelectionFilteringModeDescriptionConverter : ValueConverterBase<SelectionFilteringMode, string, object>
  {
    protected override bool ConvertCore(SelectionFilteringMode value, Type targetType, object parameter, CultureInfo culture, out string output)
    {
      switch (value)
      {
        case SelectionFilteringMode.None:
          output = ClashDockPane.GetLocalisedString("selection_filter_description_none_combo");
          return true;
        case SelectionFilteringMode.And:
          output = ClashDockPane.GetLocalisedString("selection_filter_description_and_combo");
          return true;
        case SelectionFilteringMode.Any:
          output = ClashDockPane.GetLocalisedString("selection_filter_description_or_combo");
          return true;
        default:
          throw new NotSupportedException();
      }
    }

    protected override bool ConvertBackCore(string value, Type targetType, object parameter, CultureInfo culture, out SelectionFilteringMode output)
    {
      throw new NotSupportedException();
    }
  }

  public class SelectionFilteringModeDescriptionConverterExtension : MarkupExtension
  {
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return s_converter;
    }

    private static readonly SelectionFilteringModeDescriptionConverter s_converter = new SelectionFilteringModeDescriptionConverter();

  }
}
