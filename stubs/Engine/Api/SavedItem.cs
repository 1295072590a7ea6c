// Engine stand-in: Autodesk.Pelvotor.Api.SavedItem, an item saved in the document (viewpoint,
// animation, selection set), over a native global::LcOpSavedItem. Its name and guid are kept
// with the native block.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public abstract class SavedItem : NativeHandle
    {
        internal class ItemState
        {
            public string DisplayName = string.Empty;
            public Guid Guid;
        }

        protected SavedItem(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        protected static unsafe NativeHandleInit NewBlock()
        {
            return new NativeHandleInit(NativeObjects.New<global::LcOpSavedItem>(), NativeHandleOwnership.Owned, null);
        }

        internal unsafe ItemState State
        {
            get { return NativeObjects.State<ItemState>(m_handle.ToPointer()); }
        }

        public string DisplayName
        {
            get { return State.DisplayName; }
            set { State.DisplayName = value ?? string.Empty; }
        }

        public Guid Guid
        {
            get { return State.Guid; }
            set { State.Guid = value; }
        }

        public abstract SavedItem CreateCopy();

        protected void CopyTo(SavedItem copy)
        {
            copy.DisplayName = DisplayName;
            copy.Guid = Guid;
        }
    }
}
