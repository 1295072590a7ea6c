// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcNvViewer, the managed wrapper of a native
// viewer (navigation settings of a viewpoint); no part holds it.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcNvViewer : NativeHandle
    {
        private LcNvViewer(NativeHandleInit init)
            : base(ref init)
        {
        }

        public static LcNvViewer InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
                return null;
            return new LcNvViewer(new NativeHandleInit(handleIn, ownership, parent));
        }
    }
}
