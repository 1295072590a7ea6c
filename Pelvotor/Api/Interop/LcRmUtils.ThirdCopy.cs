/*
 * Declares three managed NativeHandle wrappers: LcRmUtils, LcRmRules and LcRmTrackBackSender. Each
 * is built the same way: InternalCreator turns a non-null raw pointer into a NativeHandleInit,
 * InternalFactory constructs the wrapper and calls GetOwnership, and GetNativePtr reads the
 * pointer back. LcRmUtils adds a static query that casts a Module1 result to
 * LcRmUtilsResolutionsType, and LcRmRules adds nothing beyond this plumbing. LcRmTrackBackSender
 * has static Initialise, Terminate and IsInitialised calls. It also has a static CanTrackBack test
 * that turns a ModelItem's handle into a path-link handle and returns Module1's yes/no answer for
 * it.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Wrapper whose only member beyond the shared plumbing is the static GetSelectionResolution,
    /// which needs no instance.
    /// </summary>
    public class LcRmUtils : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Protected, so instances come from InternalFactory, reached through InternalCreator, or
        /// from a derived class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmUtils(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
               ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmUtils native = new LcRmUtils(ref reserved);
            // Ownership is applied before the new wrapper is returned, so every object from this
            // factory has been through NativeHandleImpl.GetOwnership.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native);
            return native;
        }

        /// <summary>
        /// Returns false for every instance; the MarshalAs U1 attribute marshals the bool as a
        /// single byte.
        /// </summary>
        public override unsafe bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe LcRmUtils InternalCreator(System.IntPtr handleIn,
               Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
               Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            LcRmUtils native = null;
            global::LcRmUtils* railhandle = (global::LcRmUtils*)handleIn.ToPointer();
            // A null pointer returns null without building a wrapper. For example, IntPtr.Zero in
            // gives null out.
            if (railhandle != null)
            {
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(railhandle, ownership, parent);
                native = (LcRmUtils)InternalFactory(ref init);
            }
            return native;
        }
        internal unsafe global::LcRmUtils* GetNativePtr()
        {
            // Reads the raw handle from the base class and keeps this wrapper alive until the
            // pointer has been obtained.
            void* ptr = (void*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            return (global::LcRmUtils*)ptr;
        }
        public static LcRmUtilsResolutionsType GetSelectionResolution()
        {
            // The value from Module1.mc is cast to LcRmUtilsResolutionsType. C# enum casts do not
            // check the value, so a number matching no named member is returned as that raw
            // number.
            return (LcRmUtilsResolutionsType)Module1.mc();
        }
    }

    /// <summary>
    /// Wrapper for a native rules object. It exposes only construction, IsReadOnly and
    /// GetNativePtr, so any work on it happens through the raw pointer.
    /// </summary>
    public class LcRmRules : Autodesk.Pelvotor.Api.NativeHandle
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmRules(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
               ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmRules native = new LcRmRules(ref reserved);
            // Same ownership step as the other factories in this file.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native);
            return native;
        }

        public override unsafe bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe LcRmRules InternalCreator(System.IntPtr handleIn,
               Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
               Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            LcRmRules native = null;
            global::LcRmRules* railhandle = (global::LcRmRules*)handleIn.ToPointer();
            // A null incoming pointer yields null and skips InternalFactory.
            if (railhandle != null)
            {
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(railhandle, ownership, parent);
                native = (LcRmRules)InternalFactory(ref init);
            }
            return native;
        }
        internal unsafe global::LcRmRules* GetNativePtr()
        {
            void* ptr = (void*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            return (global::LcRmRules*)ptr;
        }
    }

    /// <summary>
    /// Wrapper whose public operations are all static. CanTrackBack works only on the ModelItem it
    /// is given, not on an instance of this class.
    /// </summary>
    public class LcRmTrackBackSender : Autodesk.Pelvotor.Api.NativeHandle
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmTrackBackSender(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
               ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmTrackBackSender native = new LcRmTrackBackSender(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native);
            return native;
        }

        public override unsafe bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe LcRmTrackBackSender InternalCreator(System.IntPtr handleIn,
               Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
               Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            LcRmTrackBackSender native = null;
            global::LcRmTrackBackSender* railhandle = (global::LcRmTrackBackSender*)handleIn.ToPointer();
            if (railhandle != null)
            {
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(railhandle, ownership, parent);
                // The cast is sound because InternalFactory constructs an LcRmTrackBackSender.
                native = (LcRmTrackBackSender)InternalFactory(ref init);
            }
            return native;
        }
        internal unsafe global::LcRmTrackBackSender* GetNativePtr()
        {
            void* ptr = (void*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            return (global::LcRmTrackBackSender*)ptr;
        }

        /// <summary>
        /// Initialise, Terminate and IsInitialised forward to Module1.lm, ll and lk; none of them
        /// needs or touches a wrapper instance.
        /// </summary>
        public static void Initialise()
        {
            Module1.lm();
        }

        public static void Terminate()
        {
            Module1.ll();
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return Module1.lk();
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool CanTrackBack(Autodesk.Pelvotor.Api.ModelItem path)
        {
            // path is checked twice. The comparison through the NativeHandle type rejects null
            // with ArgumentNullException. The plain reference test below throws ArgumentException
            // if the wrapper is already disposed.
            if ((Autodesk.Pelvotor.Api.NativeHandle)null == path)
            {
                throw new ArgumentNullException("path", "Argument 'path' is null");
            }
            if ((object)path != null && path.IsDisposed)
            {
                throw new ArgumentException("Argument 'path' has been Disposed", "path");
            }
            // The ModelItem's raw handle is read directly and viewed as an LcOaPathLinkHandle
            // pointer. The method is static, so it runs no RuntimeChecks and keeps only path
            // alive.
            global::LcOaPathLinkHandle* railpath = (global::LcOaPathLinkHandle*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(path);
            // Module1.jp is applied to the path-link pointer first, and its result goes to
            // Module1.li. Convert.ToBoolean on the next line receives a bool and returns it
            // unchanged.
            bool railreturn = Module1.li(Module1.jp(railpath));
            bool returnBool = global::System.Convert.ToBoolean(railreturn);
            // Holds path reachable until after both native calls, so its handle cannot be released
            // by collection mid-call.
            System.GC.KeepAlive(path);
            return returnBool;
        }
    }
}
