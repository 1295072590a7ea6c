// Host API stand-in: ModelItemCollection copies and Minimize (an item whose parent is in the collection
// goes, and a parent all of whose children are in it stands for them).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItemCollection
    {
        public void CopyFrom(IEnumerable<ModelItem> items)
        {
            var copy = items.ToList();
            Clear();
            AddRange(copy);
        }

        public void CopyTo(ModelItemCollection target)
        {
            target.CopyFrom(this);
        }

        public void Minimize()
        {
            var set = new HashSet<ModelItem>(this);
            bool collapsed = true;
            while (collapsed)
            {
                collapsed = false;
                foreach (var parent in set.Select(i => i.Parent).Where(p => p != null && !set.Contains(p)).Distinct().ToList())
                {
                    if (parent.Children.All(set.Contains))
                    {
                        set.Add(parent);
                        collapsed = true;
                    }
                }
            }
            var kept = set.Where(i => !Ancestors(i).Any(set.Contains)).ToList();
            CopyFrom(this.Where(kept.Contains).Concat(kept.Where(i => !this.Contains(i))).ToList());
        }

        private static IEnumerable<ModelItem> Ancestors(ModelItem item)
        {
            for (var p = item.Parent; p != null; p = p.Parent)
            {
                yield return p;
            }
        }
    }
}
