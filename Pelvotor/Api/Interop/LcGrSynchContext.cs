/*
 * Wraps a native LcGrSynchContext pointer in a managed NativeHandle, using the same creation path
 * as the other interop wrappers. InternalCreator turns a raw pointer into an instance through
 * InternalFactory, which settles ownership before returning, and GetNativePtr recovers the raw
 * pointer for internal callers.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcGrSynchContext : NativeHandle
    {
        /// <summary>
        /// The protected constructor only passes init to the base class; instances come from
        /// InternalFactory or InternalCreator.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcGrSynchContext(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcGrSynchContext _this = new LcGrSynchContext(ref reserved);
            // Ownership is settled through NativeHandleImpl before the new wrapper is returned.
            NativeHandleImpl.GetOwnership(_this);
            return _this;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The wrapper never reports itself read-only.
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcGrSynchContext InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcGrSynchContext* ptr = (global::LcGrSynchContext*)(void*)handleIn;
            // A null handle gives a null result instead of a wrapper over an invalid pointer.
            if (ptr == null)
            {
                return null;
            }

            NativeHandleInit reserved = new NativeHandleInit(ptr, ownership, parent);
            return (LcGrSynchContext)InternalFactory(ref reserved);
        }

        internal unsafe global::LcGrSynchContext* GetNativePtr()
        {
            global::LcGrSynchContext* ptr = (global::LcGrSynchContext*)(void*)NativeHandleImpl.GetHandle(this);
            // Keeps the wrapper reachable until the handle has been read, so it cannot be
            // collected during the read.
            GC.KeepAlive(this);
            return ptr;
        }
    }
}
