// Engine stand-in: Autodesk.Pelvotor.Api.VariantData: the engine fills a value given to it (the
// parse of a typed-in value).
namespace Autodesk.Pelvotor.Api
{
    public partial class VariantData
    {
        internal void Assign(VariantDataType type, object value)
        {
            DataType = type;
            m_value = value;
        }
    }
}
