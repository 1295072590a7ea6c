// Host API stand-in: Autodesk.Pelvotor.Api.SearchCondition (partial): "has property" and "equals value".
namespace Autodesk.Pelvotor.Api
{
    public partial class SearchCondition
    {
        public static SearchCondition HasPropertyByCombinedName(NamedConstant category, NamedConstant property)
        {
            return new SearchCondition(category, property, SearchConditionOptions.None, SearchConditionComparison.HasProperty, null);
        }

        public SearchCondition EqualValue(VariantData value)
        {
            return new SearchCondition(CategoryCombinedName, PropertyCombinedName, Options, SearchConditionComparison.Equal, value);
        }
    }
}
