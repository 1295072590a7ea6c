// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitGroup, the kind of quantity a variable holds.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public enum TakeoffUnitGroup
    {
        None,
        Length,
        Area,
        Volume,
        Mass,
        Count
    }
}
