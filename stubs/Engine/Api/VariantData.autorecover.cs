// Host API stand-in: Autodesk.Pelvotor.Api.VariantData made from a flag (the newer auto-recover options).
namespace Autodesk.Pelvotor.Api
{
    public partial class VariantData
    {
        public VariantData(bool value)
            : this(VariantDataType.Boolean, value)
        {
        }
    }
}
