using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// Combo box that displays a range of numbers and allows a custom value to be entered by the user.
  /// </summary>
  /// <remarks>Numeric combo is most often used to represent a quantity with units of measurement.</remarks>
  public class LogNumericCombo : LogCombo
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public LogNumericCombo()
    {
      // Both constructors turn off auto-sizing so the caller's size is kept.
      AutoSize = false;
    }

    /// <summary>
    /// Constructor with option to set sorted list.
    /// </summary>
    /// <param name="sortedList"><c>true</c> to sort list alphabetically</param>
    public LogNumericCombo(bool sortedList)
      : base(sortedList)
    {
      AutoSize = false;
    }
  }
}
