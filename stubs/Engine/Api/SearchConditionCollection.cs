// Host API stand-in: Autodesk.Pelvotor.Api.SearchConditionCollection, the conditions of a search, in order.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public class SearchConditionCollection : List<SearchCondition>
    {
        public SearchConditionCollection()
        {
        }

        public SearchConditionCollection(IEnumerable<SearchCondition> conditions)
            : base(conditions)
        {
        }
    }
}
