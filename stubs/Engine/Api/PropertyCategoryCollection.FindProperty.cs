// Host API stand-in: finding a property by its category's and its own combined names
// (Autodesk.Pelvotor.Api.PropertyCategoryCollection, partial).
namespace Autodesk.Pelvotor.Api
{
    public partial class PropertyCategoryCollection
    {
        public DataProperty FindPropertyByCombinedName(NamedConstant categoryCombinedName, NamedConstant propertyCombinedName)
        {
            return FindCategoryByCombinedName(categoryCombinedName)?.Properties.FindPropertyByCombinedName(propertyCombinedName);
        }
    }
}
