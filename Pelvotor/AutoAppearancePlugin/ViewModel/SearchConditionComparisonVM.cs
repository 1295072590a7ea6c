/*
 * Wraps one SearchConditionComparison so it can sit in the Conditions list, and turns it into
 * display text. The comparison is mapped to a "Comp_" resource key and looked up through
 * AutoAppearanceDockPane.TryGetPluginString. ToString uses that same static mapping, so a bound
 * list shows the looked-up text rather than the enum name.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.AutoAppearancePlugin.ViewModel
{
    public class SearchConditionComparisonVM : BaseVM
    {
        /// <summary>
        /// FindPropertyVM matches an existing entry by comparing this value with ==, then selects
        /// it by index.
        /// </summary>
        public SearchConditionComparison Value { get; set; }

        public SearchConditionComparisonVM(SearchConditionComparison value) : base(nameof(SearchConditionComparisonVM)) => Value = value;

        /// <summary>
        /// A control that displays this object gets the same text as
        /// SearchConditionComparisonToString returns for Value.
        /// </summary>
        public override string ToString() => SearchConditionComparisonToString(Value);

        public static string SearchConditionComparisonToString(SearchConditionComparison c)
        {
            string key;
            // Each listed comparison maps to "Comp_" followed by its enum member name. For
            // example, NumericLessThan becomes "Comp_NumericLessThan".
            switch (c)
            {
                case SearchConditionComparison.Equal:
                    key = "Comp_Equal";
                    break;
                case SearchConditionComparison.NotEqual:
                    key = "Comp_NotEqual";
                    break;
                case SearchConditionComparison.NumericGreaterThan:
                    key = "Comp_NumericGreaterThan";
                    break;
                case SearchConditionComparison.NumericGreaterThanOrEqual:
                    key = "Comp_NumericGreaterThanOrEqual";
                    break;
                case SearchConditionComparison.NumericLessThan:
                    key = "Comp_NumericLessThan";
                    break;
                case SearchConditionComparison.NumericLessThanOrEqual:
                    key = "Comp_NumericLessThanOrEqual";
                    break;
                case SearchConditionComparison.DisplayStringWildcard:
                    key = "Comp_DisplayStringWildcard";
                    break;
                case SearchConditionComparison.DisplayStringContains:
                    key = "Comp_DisplayStringContains";
                    break;
                case SearchConditionComparison.DateTimeWithinWeek:
                    key = "Comp_DateTimeWithinWeek";
                    break;
                case SearchConditionComparison.DateTimeWithinDay:
                    key = "Comp_DateTimeWithinDay";
                    break;
                case SearchConditionComparison.NotHasProperty:
                    key = "Comp_NotHasProperty";
                    break;
                case SearchConditionComparison.HasProperty:
                    key = "Comp_HasProperty";
                    break;
                case SearchConditionComparison.NotHasCategory:
                    key = "Comp_NotHasCategory";
                    break;
                case SearchConditionComparison.HasCategory:
                    key = "Comp_HasCategory";
                    break;
                // A comparison with no case here does not throw. It is passed to the lookup with
                // an empty key.
                default:
                    key = "";
                    break;
            }
            // Every key is looked up with the same second argument, so all labels come from one
            // string source.
            return AutoAppearanceDockPane.TryGetPluginString(key, "AutoAppearanceDockPane.Pelvotor");
        }
    }
}
