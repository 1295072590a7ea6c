// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits, the units a takeoff variable's value is in.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public enum TakeoffUnits
    {
        Unk = 0,
        NoUnits,
        Meters,
        Feet,
        SquareMeters,
        SquareFeet,
        CubicMeters,
        CubicFeet,
        Kilograms,
        Pounds,
        Default,
        Foreign
    }
}
