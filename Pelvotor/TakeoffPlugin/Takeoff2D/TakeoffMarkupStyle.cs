/*
 * Declares an empty markup style class with only a parameterless constructor.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class TakeoffMarkupStyle
  {
    public TakeoffMarkupStyle()
    {
    }
  }
}
