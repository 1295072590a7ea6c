// Host API stand-in: Autodesk.Pelvotor.Api.SavedItemCollection, the children of a GroupItem; an item
// put in it gets the group as its parent.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public class SavedItemCollection : Collection<SavedItem>
    {
        private readonly GroupItem m_owner;

        internal SavedItemCollection(GroupItem owner)
        {
            m_owner = owner;
        }

        protected override void InsertItem(int index, SavedItem item)
        {
            base.InsertItem(index, item);
            item.Parent = m_owner;
        }

        protected override void SetItem(int index, SavedItem item)
        {
            this[index].Parent = null;
            base.SetItem(index, item);
            item.Parent = m_owner;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                item.Parent = null;
            base.ClearItems();
        }
    }
}
