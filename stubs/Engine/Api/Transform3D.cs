// Engine stand-in: Autodesk.Pelvotor.Api.Transform3D over a native transform
// (global::LcLTransform3f).
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class Transform3D : NativeHandle
    {
        private Transform3D(NativeHandleInit init)
            : base(ref init)
        {
        }

        public unsafe Transform3D()
            : this(new NativeHandleInit(NativeObjects.New<global::LcLTransform3f>(), NativeHandleOwnership.Owned, null))
        {
        }

        public static Transform3D InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
                return null;
            return new Transform3D(new NativeHandleInit(handleIn, ownership, parent));
        }
    }
}
