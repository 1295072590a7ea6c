// Engine stand-in: the host API's SavedItemReference (Autodesk.Pelvotor.Api.SavedItemReference), a path to a saved item within its element (native LcOpElementItemPath). Plain: a handle only.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class SavedItemReference : NativeHandle
    {
        protected SavedItemReference(ref NativeHandleInit init) : base(ref init) { }

        private SavedItemReference(NativeHandleInit init) : base(ref init) { }

        public unsafe SavedItemReference()
            : this(new NativeHandleInit(NativeObjects.New<global::LcOpElementItemPath>(), NativeHandleOwnership.Owned, null)) { }

        public SavedItemReference(string savedItemId) : this() { SavedItemId = savedItemId; }

        /// <summary>The saved item's id (its guid within the tree it was made for).</summary>
        public string SavedItemId { get; set; }

        public override bool Equals(object obj)
        {
            return obj is SavedItemReference other && other.SavedItemId == SavedItemId;
        }

        public override int GetHashCode()
        {
            return SavedItemId == null ? 0 : SavedItemId.GetHashCode();
        }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new SavedItemReference(ref reserved);
        }

        public static SavedItemReference InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new SavedItemReference(ref init);
        }
    }
}
