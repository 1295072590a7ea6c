// Host API stand-in: Autodesk.Pelvotor.Api.VariantData, what the takeoff reads: IsDouble/IsInt and setting a
// value in place (the formula engine fills a VariantData it is given).
namespace Autodesk.Pelvotor.Api
{
    public partial class VariantData
    {
        public bool IsDouble { get { return DataType == VariantDataType.Double; } }
        public bool IsInt { get { return DataType == VariantDataType.Int32; } }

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
