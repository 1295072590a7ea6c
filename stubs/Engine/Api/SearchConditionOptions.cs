// Host API stand-in: Autodesk.Pelvotor.Api.SearchConditionOptions, how a find condition compares string
// values, whether it is negated and whether it starts an OR group. The takeoff map rules match on display names only (Ignore…Name).
using System;

namespace Autodesk.Pelvotor.Api
{
    [Flags]
    public enum SearchConditionOptions
    {
        None = 0,
        IgnoreStringValueCase = 1,
        IgnoreStringValueCharacterWidth = 2,
        IgnoreStringValueDiacritics = 4,
        NegateCondition = 8,
        StartGroup = 16,
        IgnoreCategoryName = 32,
        IgnorePropertyName = 64,
    }
}
