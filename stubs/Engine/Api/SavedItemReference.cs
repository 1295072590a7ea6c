// Engine stand-in: the host API's SavedItemReference (Autodesk.Pelvotor.Api.SavedItemReference), a path to a saved item within its element (native LcOpElementItemPath). Plain: a handle only.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class SavedItemReference : NativeHandle
    {
        protected SavedItemReference(ref NativeHandleInit init) : base(ref init) { }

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
