// Host API stand-in: Autodesk.Pelvotor.Api.VariantDataType, the kinds of value a VariantData holds.
namespace Autodesk.Pelvotor.Api
{
    public enum VariantDataType
    {
        None,
        Double,
        Int32,
        Boolean,
        DisplayString,
        DateTime,
        DoubleLength,
        DoubleAngle,
        NamedConstant,
        DoubleArea,
        DoubleVolume,
        IdentifierString
    }
}
