// Host API stand-in: Autodesk.Pelvotor.Api.Properties.PropertyListItem: whether a kind of value is a
// number with a fraction (plain, length, area, volume or angle).
namespace Autodesk.Pelvotor.Api.Properties
{
    public static class PropertyListItem
    {
        public static bool IsAnyDouble(VariantDataType type)
        {
            return type == VariantDataType.Double || type == VariantDataType.DoubleLength || type == VariantDataType.DoubleArea
                || type == VariantDataType.DoubleVolume || type == VariantDataType.DoubleAngle;
        }
    }
}
