// Host API stand-in: Autodesk.Pelvotor.Api.VariantData, what the takeoff reads: IsDouble/IsInt, comparing two
// values (== compares type and value, as Equals) and setting a value in place (the formula engine fills a
// VariantData it is given).
namespace Autodesk.Pelvotor.Api
{
    public partial class VariantData
    {
        public bool IsDouble { get { return DataType == VariantDataType.Double; } }
        public bool IsInt { get { return DataType == VariantDataType.Int32; } }

        public static bool operator ==(VariantData a, VariantData b)
        {
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }

        public static bool operator !=(VariantData a, VariantData b)
        {
            return !(a == b);
        }

        public static VariantData FromNone()
        {
            return new VariantData();
        }

        public void SetDouble(double value)
        {
            DataType = VariantDataType.Double;
            m_value = value;
        }
    }
}
