using System;
using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.clr;

namespace PelvoTor.CommonGUI
{
  /// <summary>
  /// Just a basic class for putting numbers in
  /// </summary>
  public class LogNumericBox : PelvoTor.Gui.Logic.LogNumericTextBox
  {
    /// <summary>
    /// Simplified setting using the user's preferred decimal places
    /// </summary>
    public Double Value
    {
      get
      {
        Double ret = 0.0;
        // Text that cannot be parsed gives 0, with no error; parsing uses the current culture.
        TryParseValue(out ret);
        return ret;
      }
      set
      {
        Int32 decimal_places = LcOaUnitProps.GetDecimalPlacesPref();
        // Formatted with the user's decimal places, so reading back can lose precision, e.g.
        // 1.23456 at 2 places reads back as 1.23.
        String st 
          = LcUStringBufferFormat.FormatLocalizedFloat(value, decimal_places);
        Text = st;
      }
    }

    public Boolean TryParseValue(out Double value)
    {
      return Double.TryParse(Text, out value);
    }
  };
}
