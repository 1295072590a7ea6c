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
        // the kinds 031's options editor and 035's property sets read and write
        IdentifierString,
        DoubleArea,
        DoubleVolume,
        Point3D,
        Point2D,
        Nat32,
        Int64,
        Nat64,
        RGBColor,
        UInt,
        OptionID
    }
}
