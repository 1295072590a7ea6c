// Host API stand-in: Autodesk.Pelvotor.Api.Search (partial): where it searches (a selection), its
// conditions, and a copy of another search (finding: Search.Find.cs).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class Search
    {
        public Selection Selection { get; private set; } = new Selection();
        public SearchConditionCollection SearchConditions { get; private set; } = new SearchConditionCollection();

        public ModelItemCollection FindAll(Document document, bool ignoreHidden)
        {
            return new ModelItemCollection(Find(document, ignoreHidden));
        }

        public Search CreateCopy()
        {
            var copy = new Search();
            copy.CopyFrom(this);
            return copy;
        }

        public void CopyFrom(Search other)
        {
            Selection = other.Selection.CreateCopy();
            SearchConditions = new SearchConditionCollection(other.SearchConditions);
            Locations = other.Locations;
            PruneBelowMatch = other.PruneBelowMatch;
        }
    }
}
