/*
 * Shared tooltip timings; the total equals the delay plus the show time.
 */
namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
  public class TooltipConstants
  {
    public const int TOOLTIP_DELAY = 200;

    public const int TOOLTIP_SHOWTIME = 700;

    public const int TOOLTIP_TOTALTIME = 900;
  }
}
