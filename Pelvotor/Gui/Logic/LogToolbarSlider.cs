namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// A slider optimised for being on a toolbar
  /// based on the <see cref="LogSlider"/>
  /// </summary>
  public class LogToolbarSlider : LogSlider
  {
    public LogToolbarSlider()
    {
      Name = "ToolbarSlider";

      // Auto-sizing is off so the slider keeps a size that fits the toolbar.
      AutoSize = false;
    }
  }
}
