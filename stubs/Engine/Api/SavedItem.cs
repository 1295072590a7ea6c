// Host API stand-in: Autodesk.Pelvotor.Api.SavedItem, the base of saved viewpoints, selection sets,
// folders and the other items kept in a document's saved-item trees. Keeps what callers set on it.
// Like the other API objects it is a NativeHandle: each item owns a small engine block.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public abstract class SavedItem : NativeHandle
    {
        private static NativeHandleInit s_noHandle;

        protected unsafe SavedItem()
            : base(ref s_noHandle)
        {
            m_handle = (IntPtr)NativeObjects.New<long>();
            m_ownership = NativeHandleOwnership.Owned;
            Comments = new CommentCollection();
        }

        public string DisplayName { get; set; }
        public Guid Guid { get; set; }
        public GroupItem Parent { get; internal set; }
        public CommentCollection Comments { get; private set; }

        public virtual bool IsGroup
        {
            get { return false; }
        }

        /// <summary>A copy of this item with no parent (groups copy their children too).</summary>
        public SavedItem CreateCopy()
        {
            SavedItem copy = CreateEmptyCopy();
            copy.DisplayName = DisplayName;
            copy.Guid = Guid;
            foreach (var comment in Comments)
                copy.Comments.Add(comment);
            CopyContentsTo(copy);
            return copy;
        }

        protected abstract SavedItem CreateEmptyCopy();

        protected virtual void CopyContentsTo(SavedItem copy)
        {
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
