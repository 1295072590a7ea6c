// Host API stand-in: Autodesk.Pelvotor.Api.Units, the linear units of a model.
namespace Autodesk.Pelvotor.Api
{
    public enum Units
    {
        Meters,
        Centimeters,
        Millimeters,
        Feet,
        Inches,
        Yards,
        Kilometers,
        Miles,
        Micrometers,
        Mils,
        Microinches
    }
}
