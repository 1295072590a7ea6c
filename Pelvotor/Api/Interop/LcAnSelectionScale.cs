/*
 * Wraps a native selection scale in a NativeHandle whose only members are construction and pointer
 * access. InternalCreator turns a raw IntPtr into a wrapper through InternalFactory, and
 * InternalFactory hands the new object to NativeHandleImpl.GetOwnership.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcAnSelectionScale: NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcAnSelectionScale(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            {
                NativeHandle result = (NativeHandle) new LcAnSelectionScale(ref reserved);
                NativeHandleImpl.GetOwnership(result);
                return result;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return (false);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static LcAnSelectionScale InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            unsafe
            {
            global::LcAnSelectionScale* handle = (global::LcAnSelectionScale*)handleIn.ToPointer();
            // A null pointer gives a null result, not a wrapper, so callers must handle null.
            if (handle == null)
            {
                return(null);
            }
            // The init struct carries the pointer, the ownership mode and the parent into the
            // protected constructor, by way of InternalFactory.
            NativeHandleInit that = new NativeHandleInit(handle, ownership, parent);
            // The cast back from NativeHandle holds because InternalFactory only ever constructs a
            // LcAnSelectionScale.
            return((LcAnSelectionScale) LcAnSelectionScale.InternalFactory(ref that));
            }
        }

        internal unsafe global::LcAnSelectionScale* GetNativePtr()
        {
            // Returns the stored handle as a typed native pointer, with no null or disposal check
            // of its own.
            unsafe { return (global::LcAnSelectionScale*)(void*)NativeHandleImpl.GetHandle(this);}
        }
    }
}
