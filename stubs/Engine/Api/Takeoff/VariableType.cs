// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.VariableType, the kind of value a takeoff variable holds.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public enum VariableType
    {
        Number,
        NUMERIC = Number,
        Numeric = Number,
        VarNumber = Number,
        VarUnit,
        String,
        Distribution,
        QuantityMeasure
    }
}
