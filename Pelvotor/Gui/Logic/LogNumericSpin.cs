using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// A spin wrapper for numeric range controls.
  /// </summary>
  public class LogNumericSpin : LogRangeControl
  {
    /// <summary>
    /// Fixed size rather than auto-sized.
    /// </summary>
    public LogNumericSpin()
    {
      AutoSize = false;
    }
  }
}
