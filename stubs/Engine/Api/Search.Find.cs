// Host API stand-in: Autodesk.Pelvotor.Api.Search (partial): where below its selection it looks, whether it
// stops below a match, and the finding itself: the stand-in document's model items that meet its
// conditions (conditions AND together; a condition with StartGroup starts an OR group).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.Pelvotor.Api
{
    public partial class Search
    {
        public Search()
        {
        }

        public Search(Search other)
        {
            CopyFrom(other);
        }

        public SearchLocations Locations { get; set; } = SearchLocations.DescendantsAndSelf;

        public bool PruneBelowMatch { get; set; }

        public ModelItem FindFirst(Document document, bool ignoreHidden)
        {
            return Find(document, ignoreHidden).FirstOrDefault();
        }

        public IEnumerable<ModelItem> FindIncremental(Document document, bool ignoreHidden)
        {
            return Find(document, ignoreHidden);
        }

        /// <summary>Joins another search into this one as an OR group; only searches that look in the same
        /// place the same way can be joined.</summary>
        public bool TryMerge(Search other)
        {
            if (other == null || other.Locations != Locations || other.PruneBelowMatch != PruneBelowMatch
                || other.Selection.IsSelectAll != Selection.IsSelectAll
                || !other.Selection.SelectedItems.SequenceEqual(Selection.SelectedItems))
                return false;
            for (int i = 0; i < other.SearchConditions.Count; i++)
            {
                SearchCondition c = other.SearchConditions[i];
                if (i == 0 && SearchConditions.Count > 0)
                    c = new SearchCondition(c.CategoryCombinedName, c.PropertyCombinedName, c.Options | SearchConditionOptions.StartGroup, c.Comparison, c.Value);
                SearchConditions.Add(c);
            }
            return true;
        }

        internal IEnumerable<ModelItem> Find(Document document, bool ignoreHidden)
        {
            if (SearchConditions.Count == 0)
                yield break;
            IEnumerable<ModelItem> starts = Selection.IsSelectAll || Selection.IsClear
                ? document.Models.Where(m => m.RootItem != null).Select(m => m.RootItem)
                : Selection.SelectedItems.ToList();
            foreach (ModelItem start in starts)
            {
                foreach (ModelItem found in FindBelow(start, Locations != SearchLocations.Descendants, Locations != SearchLocations.Self, ignoreHidden))
                    yield return found;
            }
        }

        private IEnumerable<ModelItem> FindBelow(ModelItem item, bool testSelf, bool descend, bool ignoreHidden)
        {
            if (ignoreHidden && item.IsHidden)
                yield break;
            bool matched = testSelf && Matches(item);
            if (matched)
                yield return item;
            if (!descend || (matched && PruneBelowMatch))
                yield break;
            foreach (ModelItem child in item.Children)
            {
                foreach (ModelItem found in FindBelow(child, true, true, ignoreHidden))
                    yield return found;
            }
        }

        private bool Matches(ModelItem item)
        {
            bool any_group = false;
            bool group = true;
            foreach (SearchCondition c in SearchConditions)
            {
                if ((c.Options & SearchConditionOptions.StartGroup) != 0)
                {
                    any_group |= group;
                    group = true;
                }
                group &= Test(c, item) != ((c.Options & SearchConditionOptions.NegateCondition) != 0);
            }
            return any_group || group;
        }

        private static bool Test(SearchCondition c, ModelItem item)
        {
            PropertyCategory category = item.PropertyCategories.FindCategoryByCombinedName(c.CategoryCombinedName);
            switch (c.Comparison)
            {
                case SearchConditionComparison.HasCategory: return category != null;
                case SearchConditionComparison.NotHasCategory: return category == null;
            }
            DataProperty property = category?.Properties.FindPropertyByCombinedName(c.PropertyCombinedName);
            switch (c.Comparison)
            {
                case SearchConditionComparison.HasProperty: return property != null;
                case SearchConditionComparison.NotHasProperty: return property == null;
            }
            if (property == null || property.Value == null)
                return false;
            VariantData value = property.Value;
            string text = value.ToString();
            string wanted = c.Value == null ? string.Empty : c.Value.ToString();
            bool ignore_case = (c.Options & SearchConditionOptions.IgnoreStringValueCase) != 0;
            StringComparison how = ignore_case ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            switch (c.Comparison)
            {
                case SearchConditionComparison.Equal:
                    return value.Equals(c.Value) || (value.IsDisplayString && string.Equals(text, wanted, how));
                case SearchConditionComparison.NotEqual:
                    return !(value.Equals(c.Value) || (value.IsDisplayString && string.Equals(text, wanted, how)));
                case SearchConditionComparison.DisplayStringContains:
                    return text.IndexOf(wanted, how) >= 0;
                case SearchConditionComparison.DisplayStringWildcard:
                    return Regex.IsMatch(text, "^" + Regex.Escape(wanted).Replace(@"\*", ".*").Replace(@"\?", ".") + "$",
                        ignore_case ? RegexOptions.IgnoreCase : RegexOptions.None);
                case SearchConditionComparison.NumericLessThan:
                case SearchConditionComparison.NumericLessThanOrEqual:
                case SearchConditionComparison.NumericGreaterThan:
                case SearchConditionComparison.NumericGreaterThanOrEqual:
                    double a, b;
                    if (!TryNumber(value, out a) || !TryNumber(c.Value, out b))
                        return false;
                    switch (c.Comparison)
                    {
                        case SearchConditionComparison.NumericLessThan: return a < b;
                        case SearchConditionComparison.NumericLessThanOrEqual: return a <= b;
                        case SearchConditionComparison.NumericGreaterThan: return a > b;
                        default: return a >= b;
                    }
                case SearchConditionComparison.DateTimeWithinDay:
                case SearchConditionComparison.DateTimeWithinWeek:
                    if (!value.IsDateTime)
                        return false;
                    TimeSpan age = DateTime.Now - value.ToDateTime();
                    return age >= TimeSpan.Zero && age <= TimeSpan.FromDays(c.Comparison == SearchConditionComparison.DateTimeWithinDay ? 1 : 7);
                default:
                    return false;
            }
        }

        private static bool TryNumber(VariantData data, out double number)
        {
            number = 0;
            if (data == null)
                return false;
            if (data.IsAnyDouble || data.IsInt32)
            {
                number = data.IsInt32 ? data.ToInt32() : data.ToAnyDouble();
                return true;
            }
            return double.TryParse(data.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
    }
}
