// Engine stand-in: the host API's group of saved items (Autodesk.Pelvotor.Api.GroupItem): a saved
// item with ordered children (kept in the native item's state, SavedItem.State).
using System;
using System.Collections.Generic;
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

        public IList<SavedItem> Children
        {
            get
            {
                var children = new List<SavedItem>();
                foreach (IntPtr child in Item.Children)
                    children.Add(SavedItem.InternalCreator(child, NativeHandleOwnership.NotOwned, this));
                return children.AsReadOnly();
            }
        }

        // Puts the native item at index among this group's children (the engine's insert).
        internal void Insert(int index, SavedItem item)
        {
            StateOf(item.m_handle).Parent = m_handle;
            Item.Children.Insert(Math.Max(0, Math.Min(index, Item.Children.Count)), item.m_handle);
        }
    }
}
