namespace PelvoTor.Gui.Logic
{
  /// <summary>
  /// Derivation of LogSlider for use with Toolbars.
  /// It does not auto size, and its name is "ToolbarSlider"
  /// This allows the Slider to correctly lay itself out within
  /// a Toolbar.
  /// </summary>
  public class LogToolbarSlider : LogSlider
  {
    public LogToolbarSlider() : base()
    {
      // The fixed name lets a toolbar recognise and lay out the slider.
      Name = "ToolbarSlider";
      AutoSize = false;
    }
  }
}
