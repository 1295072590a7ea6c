// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerTaskCollection, the child tasks of a task
// (or the document's root tasks); a task put in it joins the group, one taken out leaves it.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerTaskCollection : Collection<TimelinerTask>
    {
        private readonly GroupItem m_owner;

        internal TimelinerTaskCollection(GroupItem owner)
        {
            m_owner = owner;
            foreach (SavedItem child in owner.Children)
                Items.Add((TimelinerTask)child);
        }

        protected override void InsertItem(int index, TimelinerTask item)
        {
            base.InsertItem(index, item);
            m_owner.Insert(index, item);
        }

        protected override void SetItem(int index, TimelinerTask item)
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
