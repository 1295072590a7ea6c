/*
 * Gives managed code a NativeHandle wrapper for a native file-info object that carries only the
 * lifetime plumbing. InternalCreator turns a raw pointer into a wrapper by way of InternalFactory,
 * which calls NativeHandleImpl.GetOwnership on it. GetNativePtr hands the typed pointer back to
 * other interop code.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api;
using System.Drawing.Design;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcGrFileInfo : Autodesk.Pelvotor.Api.NativeHandle
    {
        #region Object lifetime management
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcGrFileInfo(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// The 'new' modifier hides the base factory. The wrapper passes through
        /// NativeHandleImpl.GetOwnership before it is returned as a NativeHandle.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var instance = new LcGrFileInfo(ref reserved);

            NativeHandleImpl.GetOwnership(instance);

            return instance;
        }
        #endregion

        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcGrFileInfo InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null pointer maps to null, so callers never receive a wrapper without a native
            // object.
            var handle = (global::LcGrFileInfo*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }


            var nhi = new NativeHandleInit(handle, ownership, parent);
            return InternalFactory(ref nhi) as LcGrFileInfo;
        }

        /// <summary>
        /// KeepAlive here covers only this method; callers using the pointer must keep the wrapper
        /// alive until their own native call ends.
        /// </summary>
        internal unsafe global::LcGrFileInfo* GetNativePtr()
        {
            var p = (global::LcGrFileInfo*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return p;
        }
    };
}
