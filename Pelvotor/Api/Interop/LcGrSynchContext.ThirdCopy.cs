/*
 * Wraps a pointer to a native LcGrSynchContext in a managed NativeHandle. InternalCreator turns a
 * raw IntPtr into a wrapper, or into null, by packing it into a NativeHandleInit and passing it
 * through InternalFactory. InternalFactory builds the object and calls GetOwnership on it.
 * GetNativePtr reads the stored handle back as a typed native pointer.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop{
public unsafe class LcGrSynchContext : NativeHandle
{
        #region Non-public code
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected LcGrSynchContext( ref  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
        {
}

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
        {
            var handle = new LcGrSynchContext( ref reserved );
            // GetOwnership is applied to every wrapper this factory returns, before the caller
            // receives it.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle );

            return handle;
        }


        public override   bool IsReadOnly 
        { 
            [return: MarshalAs( UnmanagedType.U1 )]
            get 
            {
                // Fixed at false, so this wrapper is never reported as read-only.
                return false;
            }
        }
        #endregion

        #region Non-public code
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe LcGrSynchContext InternalCreator( System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent ) 
        {
            // Generate null instead of a default native handle instance.
            var nativePtr = (global::LcGrSynchContext*)handleIn.ToPointer();
            if (nativePtr == null)
            {
                return null;
            }

           // The pointer, ownership mode and parent are bundled into one value so the protected
           // constructor can hand them to the base through a single ref argument.
           var reserved = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit( (void*)nativePtr, ownership, parent);

            // The cast holds because InternalFactory always constructs an LcGrSynchContext.
            return ((LcGrSynchContext) InternalFactory( ref reserved)) ;
        }
        internal global::LcGrSynchContext*   GetNativePtr()
        {
            // Reverses InternalCreator by reading the handle kept by the base and reinterpreting
            // it as the native pointer type.
            return ((global::LcGrSynchContext*)((IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer());
        }
    #endregion
    }
}
#pragma warning restore 1591
