// Engine stand-in: the host API's linear units (Autodesk.Pelvotor.Api.Units). The order is the
// engine's own linear unit order (LcOaUnit.Linear), since the wrappers cast one to the other.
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
