// Host API stand-in: Autodesk.Pelvotor.Api.MeasurementType, what a measurement's result is. Callers spell
// the members two ways; names for the same kind share a value.
namespace Autodesk.Pelvotor.Api
{
    public enum MeasurementType
    {
        None,
        Distance,
        Angle,
        Surface,

        DistanceBetweenPoints = Distance,
        AngleMeasurement = Angle,
        AreaMeasurement = Surface,
    }
}
