// Host API stand-in: Autodesk.Pelvotor.Api.SavedItemCollection (partial): the children, and theirs below,
// put in display-name order.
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
            foreach (SavedItem item in sorted)
            {
                Add(item);
                (item as GroupItem)?.Children.SortDescendantsAndSelf();
            }
        }
    }
}
