// Engine stand-in: the children of a GroupItem as a collection of T (saved items, TimeLiner tasks): an
// item put in it joins the group (the group's native children list is changed with it), one taken out
// leaves it.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public class GroupChildCollection<T> : Collection<T> where T : SavedItem
    {
        private readonly GroupItem m_owner;

        internal GroupChildCollection(GroupItem owner, IList<T> children)
            : base(children)
        {
            m_owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            m_owner.Insert(index, item);
        }

        protected override void SetItem(int index, T item)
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
