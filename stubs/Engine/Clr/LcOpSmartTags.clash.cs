// Engine stand-in: PelvoTor.clr.LcOpSmartTags member the clash items panel uses: an item's smart tags
// as text, one line per item of its path from the root (its display name).
using System.Linq;
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public static partial class LcOpSmartTags
    {
        public static void FormatSmartTagsForPath(LcOpState state, ModelItem item, string separator, out string text)
        {
            text = string.Join(separator, item.AncestorsAndSelf.Select(i => i.DisplayName));
        }
    }
}
