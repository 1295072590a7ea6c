// Engine stand-in: the host API's group of saved items (Autodesk.Pelvotor.Api.GroupItem): a saved
// item with ordered children (kept in the native item's state, SavedItem.State).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class GroupItem : SavedItem
    {
        protected GroupItem(ref NativeHandleInit init) : base(ref init) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new GroupItem(ref reserved);
        }

        public static new GroupItem InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            return Wrap(handle, ownership, parent, typeof(GroupItem)) as GroupItem;
        }

        // The children as a collection; an item put in it (or taken out) joins (leaves) the group.
        public SavedItemCollection Children
        {
            get
            {
                var children = new List<SavedItem>();
                foreach (IntPtr child in Item.Children)
                    children.Add(SavedItem.InternalCreator(child, NativeHandleOwnership.NotOwned, this));
                return new SavedItemCollection(this, children);
            }
        }

        public override bool IsGroup { get { return true; } }

        // Puts the native item at index among this group's children (the engine's insert).
        internal void Insert(int index, SavedItem item)
        {
            StateOf(item.m_handle).Parent = m_handle;
            Item.Children.Insert(Math.Max(0, Math.Min(index, Item.Children.Count)), item.m_handle);
        }

        // Takes the native item out of this group's children.
        internal void Detach(SavedItem item)
        {
            Item.Children.Remove(item.m_handle);
            if (StateOf(item.m_handle).Parent == m_handle)
                StateOf(item.m_handle).Parent = IntPtr.Zero;
        }
    }
}
