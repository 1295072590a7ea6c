using System.Linq;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using System.Diagnostics.Contracts;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// Logical wrapper for a spin control.
  /// </summary>
  /// <remarks>A spin control derives from <see cref="LogListControl"/> and therefore
  /// inherits all its characteristics. Although a spin control uses a list internally,
  /// this is invisible to the user.</remarks>
  public class LogSpinControl : LogListControl
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public LogSpinControl()
    {
    }

    /// <summary>
    /// Constructor with option to set sorted list.
    /// </summary>
    /// <param name="sortedList"><c>true</c> to sort list alphabetically</param>
    public LogSpinControl(bool sortedList)
      : base(sortedList)
    {
    }
  }
}
