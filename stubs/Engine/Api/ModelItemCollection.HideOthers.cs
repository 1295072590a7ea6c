// Host API stand-in: ModelItemCollection for the takeoff workbook's "hide others": a copy into a list, and
// Invert (the collection becomes the document's items that are neither in it, nor above or below one in it).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItemCollection
    {
        public void CopyTo(ICollection<ModelItem> target)
        {
            foreach (ModelItem item in this)
                target.Add(item);
        }

        public void Invert(Document document)
        {
            var kept = new HashSet<ModelItem>(this);
            var related = new HashSet<ModelItem>(kept.SelectMany(item => item.AncestorsAndSelf));
            var others = document.Models.RootItemDescendantsAndSelf
                .Where(item => !related.Contains(item) && !item.Ancestors.Any(kept.Contains)).ToList();
            Clear();
            AddRange(others);
        }
    }
}
