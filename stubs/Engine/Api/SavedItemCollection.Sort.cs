// Host API stand-in: Autodesk.Pelvotor.Api.SavedItemCollection (partial): the items put in name order,
// and the items of every group among them too.
using System;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class SavedItemCollection
    {
        public void SortDescendantsAndSelf()
        {
            var sorted = this.OrderBy(i => i.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
            Clear();
            foreach (var item in sorted)
            {
                Add(item);
                var group = item as GroupItem;
                if (group != null)
                    group.Children.SortDescendantsAndSelf();
            }
        }
    }
}
