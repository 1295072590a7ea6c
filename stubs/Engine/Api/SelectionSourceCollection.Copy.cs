// Host API stand-in: Autodesk.Pelvotor.Api.SelectionSourceCollection (partial): taking the given sources,
// and whether another holds the same sources in the same order.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class SelectionSourceCollection
    {
        public void CopyFrom(IEnumerable<SelectionSource> sources)
        {
            var list = new List<SelectionSource>(sources);
            Clear();
            AddRange(list);
        }

        public bool ValueEquals(SelectionSourceCollection other)
        {
            if (other == null || other.Count != Count)
                return false;
            for (int i = 0; i < Count; i++)
            {
                if (!this[i].Equals(other[i]))
                    return false;
            }
            return true;
        }
    }
}
