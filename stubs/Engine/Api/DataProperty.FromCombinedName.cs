// Host API stand-in: Autodesk.Pelvotor.Api.DataProperty (partial): a property made from a combined name.
namespace Autodesk.Pelvotor.Api
{
    public partial class DataProperty
    {
        public DataProperty(NamedConstant combinedName, VariantData value)
        {
            CombinedName = combinedName;
            Value = value;
        }
    }
}
