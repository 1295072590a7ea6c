// Engine stand-in: Autodesk.Pelvotor.Api.Color over a native colour (global::LcLColor).
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class Color : NativeHandle
    {
        private Color(NativeHandleInit init)
            : base(ref init)
        {
        }

        public unsafe Color()
            : this(new NativeHandleInit(NativeObjects.New<global::LcLColor>(), NativeHandleOwnership.Owned, null))
        {
        }

        public static Color InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
                return null;
            return new Color(new NativeHandleInit(handleIn, ownership, parent));
        }
    }
}
