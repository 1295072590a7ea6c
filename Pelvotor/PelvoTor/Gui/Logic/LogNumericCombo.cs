using System.Windows.Forms;

using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using dotnet = System.Windows.Forms;

namespace PelvoTor.Gui.Logic
{
  #region PelvoTor.Gui.Logic.LogNumericCombo

  /// <summary>
  /// This is a combo box intended for numeric input.
  /// This class inherits its attributes from LogCombo.
  /// </summary>
  public class LogNumericCombo : LogCombo
  {
    /// <summary>
    /// Constructor (overloaded supports LogCombo inherited behaviour)
    /// </summary>
    public LogNumericCombo()
    {
      // Both constructors turn AutoSize off so the combo keeps a fixed size.
      this.AutoSize = false;
    }

    /// <summary>
    /// Constructor (overloaded supports LogCombo inherited behaviour)
    /// </summary>
    /// <param name="sortedList">Do we show the list in sorted order?</param>
    public LogNumericCombo(bool sortedList)
      : base(sortedList)
    {
      this.AutoSize = false;
    }
  }
  #endregion
}
