using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
  /// <summary>
  /// Extension wrapper so callers can ask a ModelItem directly; the property map manager makes the
  /// decision.
  /// </summary>
  internal static class ModelItemExtension
  {
    //need to check item type is group before call this
    public static bool IsTakeoffableGroup(this Autodesk.Pelvotor.Api.ModelItem item)
    {
      return LcTkPropertyMapManager.Instance.IsTakeoffableGroup(item);
    }
  }
}
