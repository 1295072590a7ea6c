// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitSystem, the unit system a takeoff project uses.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public enum TakeoffUnitSystem
    {
        Imperial,
        Metric,
        eUs_All,
    }
}
