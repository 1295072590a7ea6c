// Engine stand-in: host API ModelItemCollection members the clash tests use: comparison by value
// (the same items, in any order).
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItemCollection
    {
        public bool ValueEquals(ModelItemCollection other)
        {
            return other != null && Count == other.Count && this.All(other.Contains);
        }
    }
}

namespace Autodesk.Pelvotor.Api
{
    // Copying into another collection, and whether any of some items is one of these or below one.
    public partial class ModelItemCollection
    {
        public bool IsAnyContained(ModelItemCollection items)
        {
            return items.Any(i => i.AncestorsAndSelf.Any(Contains));
        }
    }
}
