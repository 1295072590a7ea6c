// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.VariableType, the kind of value a takeoff variable holds.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public enum VariableType
    {
        Number,
        String,
        Distribution,
        QuantityMeasure
    }
}
