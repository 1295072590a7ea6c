// Host API stand-in: Autodesk.Pelvotor.Api.SearchConditionComparison, how a find condition compares
// an item's property with a value (or tests that the item has the category or property).
namespace Autodesk.Pelvotor.Api
{
    public enum SearchConditionComparison
    {
        HasCategory,
        NotHasCategory,
        HasProperty,
        NotHasProperty,
        Equal,
        NotEqual,
        NumericLessThan,
        NumericLessThanOrEqual,
        NumericGreaterThan,
        NumericGreaterThanOrEqual,
        DisplayStringContains,
        DisplayStringWildcard,
        DateTimeWithinDay,
        DateTimeWithinWeek,
        None,

        // The same comparisons under the names Roamer.UI (010) gives them.
        Greater = NumericGreaterThan,
        Less = NumericLessThan,
        LessThan = NumericLessThan,
        GreaterEqual = NumericGreaterThanOrEqual,
        LessEqual = NumericLessThanOrEqual,
        DateWithinDay = DateTimeWithinDay,
        DateWithinWeek = DateTimeWithinWeek,
    }
}
