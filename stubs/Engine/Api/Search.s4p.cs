// Host API stand-in: Autodesk.Pelvotor.Api.Search (partial): where it searches (a selection), its
// conditions, and a copy of another search; finding still finds nothing (no model geometry).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class Search
    {
        public Selection Selection { get; private set; } = new Selection();
        public List<SearchCondition> SearchConditions { get; private set; } = new List<SearchCondition>();

        public ModelItemCollection FindAll(Document document, bool ignoreHidden)
        {
            return FindAll(document);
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
            SearchConditions = new List<SearchCondition>(other.SearchConditions);
        }
    }
}
