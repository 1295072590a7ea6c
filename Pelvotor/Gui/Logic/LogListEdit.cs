using System.Diagnostics.Contracts;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// A logical wrapper for list edit control.
  /// </summary>
  public class LogListEdit : LogCombo
  {
    /// <summary>
    /// Adds no behaviour beyond LogCombo.
    /// </summary>
    public LogListEdit() : base() { }
  }
}
