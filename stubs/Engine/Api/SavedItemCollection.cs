// Engine stand-in: Autodesk.Pelvotor.Api.SavedItemCollection, the children of a GroupItem; an item
// put in it gets the group as its parent (the group's native children list is changed with it).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public partial class SavedItemCollection : Collection<SavedItem>
    {
        private readonly GroupItem m_owner;

        internal SavedItemCollection(GroupItem owner, IList<SavedItem> children)
            : base(children)
        {
            m_owner = owner;
        }

        protected override void InsertItem(int index, SavedItem item)
        {
            base.InsertItem(index, item);
            m_owner.Insert(index, item);
        }

        protected override void SetItem(int index, SavedItem item)
        {
            m_owner.Detach(this[index]);
            base.SetItem(index, item);
            m_owner.Insert(index, item);
        }

        protected override void RemoveItem(int index)
        {
            m_owner.Detach(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                m_owner.Detach(item);
            base.ClearItems();
        }
    }
}
