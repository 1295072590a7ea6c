/*
 * Wraps a native pointer in a managed handle object, and defining CODE_ANALYSIS keeps the
 * SuppressMessage attributes below, which are compiled in only under that symbol. InternalCreator
 * returns null for a null pointer; otherwise it packs the pointer, ownership mode and parent into
 * an init struct for InternalFactory, which builds the object and then passes it to
 * NativeHandleImpl.GetOwnership. GetNativePtr reads the pointer back through
 * NativeHandleImpl.GetHandle.
 */
#define CODE_ANALYSIS

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcGrSynchContext : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcGrSynchContext(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var result = new LcGrSynchContext(ref reserved);
            NativeHandleImpl.GetOwnership(result);
            return result;
        }

        public override bool IsReadOnly
        {
            // The getter's bool result is marshalled as a single byte.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Instances of this type never report themselves read-only.
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcGrSynchContext InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership,
                                                              NativeHandle parent)
        {
            var originalPointer = (byte*) handleIn.ToPointer();
            // A null pointer yields null, so no empty handle object is ever created.
            if (originalPointer == null)
            {
                return null;
            }
            var init = new NativeHandleInit(originalPointer, ownership, parent);
            return (InternalFactory(ref init) as LcGrSynchContext);
        }

        internal unsafe void* GetNativePtr()
        {
            return NativeHandleImpl.GetHandle(this).ToPointer();
        }
    }
}
