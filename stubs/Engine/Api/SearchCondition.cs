// Host API stand-in: Autodesk.Pelvotor.Api.SearchCondition, one condition of a search: the category and
// property it tests, how it compares (with its options) and the value it compares with, kept as given.
namespace Autodesk.Pelvotor.Api
{
    public partial class SearchCondition
    {
        public SearchCondition(NamedConstant category, NamedConstant property, SearchConditionOptions options, SearchConditionComparison comparison, VariantData value)
        {
            CategoryCombinedName = category;
            PropertyCombinedName = property;
            Options = options;
            Comparison = comparison;
            Value = value;
        }

        public NamedConstant CategoryCombinedName { get; }
        public NamedConstant PropertyCombinedName { get; }
        public SearchConditionOptions Options { get; }
        public SearchConditionComparison Comparison { get; }
        public VariantData Value { get; }
    }
}
