/*
 * Converts ViewContextMode values to localized text and back, so a binding can both display and
 * set the mode. Both directions use the same three keys through ClashDockPane.GetLocalisedString.
 * A markup extension supplies one shared converter instance.
 */
using System;
using System.Globalization;
using Autodesk.Pelvotor.Api.Interop;
using System.Windows.Markup;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Clash.View
{
  public class ViewContextModeValueConverter : ValueConverterBase<ViewContextMode, string, object>
  {
    protected override bool ConvertCore(ViewContextMode value, Type targetType, object parameter, CultureInfo culture, out string output)
    {
      switch (value)
      {
        case ViewContextMode.AsSeenInAll:
          output = ClashDockPane.GetLocalisedString("view_in_context_all_combo");
          return true;
        case ViewContextMode.WithinCurrentFile:
          output = ClashDockPane.GetLocalisedString("view_in_context_file_combo");
          return true;
        case ViewContextMode.FilesAtHome:
          output = ClashDockPane.GetLocalisedString("view_in_context_home_combo");
          return true;
        default:
          throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Text that matches none of the three localized strings throws NotSupportedException instead
    /// of falling back to a default mode.
    /// </summary>
    protected override bool ConvertBackCore(string value, Type targetType, object parameter, CultureInfo culture, out ViewContextMode output)
    {
      // CompareTo is culture-sensitive, so matching follows the current culture's string
      // comparison. The first matching key wins, and a null value throws NullReferenceException
      // before any comparison.
      if (value.CompareTo(ClashDockPane.GetLocalisedString("view_in_context_all_combo")) == 0)
      {
        output = ViewContextMode.AsSeenInAll;
        return true;
      }
      else if (value.CompareTo(ClashDockPane.GetLocalisedString("view_in_context_file_combo")) == 0)
      {
        output = ViewContextMode.WithinCurrentFile;
        return true;
      }
      else if (value.CompareTo(ClashDockPane.GetLocalisedString("view_in_context_home_combo")) == 0)
      {
        output = ViewContextMode.FilesAtHome;
        return true;
      }
      else
        throw new NotSupportedException();
    }
  }

  public class ViewContextModeValueConverterExtension : MarkupExtension
  {
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return s_converter;
    }

    private static readonly ViewContextModeValueConverter s_converter = new ViewContextModeValueConverter();

  }
}
