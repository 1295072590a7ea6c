namespace Autodesk.Pelvotor.Gui
{
    using PelvoTor.clr;
  using System;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Interop;

  /// <summary>
  /// Utilities for converting values between units
  /// </summary>
  public static class UnitUtils
  {
    /// <summary>
    /// Cached on first parse and never refreshed, so a change to the thousands separator while the
    /// program runs is not picked up.
    /// </summary>
    private static string m_local_thousand_sep = null;

    /// <summary>
    /// What's the smallest epsilon we should be using, based on the user preference decimal places pref.
    /// Eg 0.01mm if the user is using 2 decimal places for display, 0.001mm for 3 dp
    /// </summary>
    public static double UserDecimalPlacesEpsilon
    {
      get
      {
        // Calculate what the tolerance of the user's display is
        double decimal_places = LcOaUnitProps.GetDecimalPlacesPref();
        // With 2 decimal places this gives 0.1^2 = 0.01 in the display unit; 0 places gives 1.
        return Math.Pow(0.1, decimal_places);
      }
    }

    /// <summary>
    /// COnvert a number in degrees to a specific angular unit and convert it to
    /// a string suitable for display
    /// </summary>
    /// <param name="v">Number we are converting</param>
    /// <param name="display_unit">Unit to convert it to</param>
    /// <returns></returns>
    public static string PrintLocalisedNumberAngular(double v, LcOaUnitAngular display_unit)
    {
      // Do display unit conversion first as it's cheaper
      v = LcOaUnit.Convert(v, LcOaUnitAngular.eDEGREES, display_unit);
      string display_string;
      LcOaUnit.PrettyPrint(v, display_unit, out display_string);
      return display_string;
    }

    /// <summary>
    /// COnvert a number in degrees to the user's angular preference and convert it to
    /// a string suitable for display
    /// </summary>
    /// <param name="v">Number we are converting</param>
    /// <returns></returns>
    public static string PrintLocalisedNumberAngular(double v)
    {
      string display_string;
      // The preference is read on every call, so a change to the angular unit preference shows up
      // on the next call.
      LcOaUnitAngular display_unit = LcOaUnitProps.GetAngularUnitPref();
      v = LcOaUnit.Convert(v, LcOaUnitAngular.eDEGREES, display_unit);
      LcOaUnit.PrettyPrint(v, display_unit, out display_string);
      return display_string;
    }

    /// <summary>
    /// COnvert a number in a specific unit to another linear unit and convert it to
    /// a string suitable for display
    /// </summary>
    /// <param name="v">Number we are converting</param>
    /// <param name="v_unit">Unit that the number is currently quoted in</param>
    /// <param name="display_unit">Unit to convert it to</param>
    /// <returns></returns>
    public static string PrintLocalisedNumber(double v, Units v_unit, Units display_unit)
    {
      // Do display unit conversion first as it's cheaper
      v = LcOaUnit.Convert(v, v_unit, display_unit);
      string display_string;
      LcOaUnit.PrettyPrint(v, display_unit, out display_string);
      return display_string;
    }

    /// <summary>
    /// COnvert a number in a specific unit to the user's linear preference and convert it to
    /// a string suitable for display
    /// </summary>
    /// <param name="v">Number we are converting</param>
    /// <param name="v_unit">Unit that the number is currently quoted in</param>
    /// <returns></returns>
    public static string PrintLocalisedNumber(double v, Units v_unit)
    {
      var display_unit = (Units)LcOaUnitProps.GetLinearUnitPref();

      // Do display unit conversion first as it's cheaper
      v = LcOaUnit.Convert(v, v_unit, display_unit);
      string display_string;
      LcOaUnit.PrettyPrint(v, display_unit, out display_string);
      return display_string;
    }

    /// <summary>
    /// Read a number from a string and COnvert it from the user interface angular unit to another unit
    /// </summary>
    /// <param name="str">String with a number in it in the user interface unit</param>
    /// <param name="v_unit">Unit to convert the number to</param>
    /// <param name="disp_unit">Unit that the user interface number is in</param>
    /// <returns>Number converted from the user interface value to the desired unit</returns>
    public static double ReadLocalisedNumber(string str, LcOaUnitAngular v_unit, LcOaUnitAngular disp_unit)
    {
      // Null or empty input yields 0, which is then converted like any typed zero.
      double v = ParseReplaceThousands(str);

      // The arguments go from disp_unit to v_unit, the reverse of the parameter order, because the
      // typed value is in the display unit.
      if (v_unit != disp_unit)
      {
        return LcOaUnit.Convert(v, disp_unit, v_unit);
      }

      return v;
    }

    /// <summary>
    /// Read a number from a string and COnvert it from the user interface linear unit to another unit
    /// </summary>
    /// <param name="str">String with a number in it in the user interface unit</param>
    /// <param name="v_unit">Unit to convert the number to</param>
    /// <param name="disp_unit">Unit that the user interface number is in</param>
    /// <returns>Number converted from the user interface value to the desired unit</returns>
    public static double ReadLocalisedNumber(string str, Units v_unit, Units disp_unit)
    {
      var v = ParseReplaceThousands(str);

      if (v_unit != disp_unit)
      {
        return LcOaUnit.Convert(v, disp_unit, v_unit);
      }

      return v;
    }

    private static double ParseReplaceThousands(string str)
    {
      // Treats a blank field as zero instead of passing it to the parser.
      if (string.IsNullOrEmpty(str))
      {
        return 0;
      }

      if (m_local_thousand_sep == null)
      {
        m_local_thousand_sep = LcUStringBufferFormat.GetLocalizedThousandSep();
      }

      // Separators are removed before parsing, so "1,234.5" reads as 1234.5 when the separator is
      // a comma; a separator typed in the wrong place is dropped the same way.
      str = str.Replace(m_local_thousand_sep, "");
      double v = LcOaUnit.ParseInput(str);
      return v;
    }
  }
}
