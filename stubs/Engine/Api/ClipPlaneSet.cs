// Engine stand-in: the host API's ClipPlaneSet (Autodesk.Pelvotor.Api.ClipPlaneSet), a set of section (clip) planes (native LcOaClipPlaneSet). Plain: a handle only.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class ClipPlaneSet : NativeHandle
    {
        protected ClipPlaneSet(ref NativeHandleInit init) : base(ref init) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new ClipPlaneSet(ref reserved);
        }

        public static ClipPlaneSet InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new ClipPlaneSet(ref init);
        }
    }
}
