using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcRmFrameworkInterface
    {
        /// <summary>
        /// Wraps a native framework interface; a null pointer gives null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static LcRmFrameworkInterface InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcRmFrameworkInterfaceNative* realHandle = (LcRmFrameworkInterfaceNative*)handleIn.ToPointer();
            // A null native pointer gives a null wrapper rather than one around an empty handle,
            // so callers must check the result.
            if (realHandle == null)
                return null;
            NativeHandleInit init = new NativeHandleInit(realHandle, ownership, parent);
            return (LcRmFrameworkInterface)InternalFactory(ref init);
        }
    }
}
