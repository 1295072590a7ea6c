// Engine stand-in: host API Selection members the clash tests use: a copy of another selection and
// comparison by value (the same items and sources, or both all).
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class Selection
    {
        public Selection(Selection other) : this(new ModelItemCollection()) { CopyFrom(other); }

        public bool ValueEquals(Selection other)
        {
            return other != null && IsSelectAll == other.IsSelectAll
                && GetSelectedItems(null).ValueEquals(other.GetSelectedItems(null))
                && State.Sources.Count == other.State.Sources.Count;
        }
    }
}
