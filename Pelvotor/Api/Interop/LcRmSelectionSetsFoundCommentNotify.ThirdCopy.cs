/*
 * Declares managed NativeHandle wrappers for a native comment-notification object and a native
 * comments-set object, and lets the set be given a notification object.
 * LcRmSelectionSetsCommentsSet has static Initialise, Terminate and IsInitialised calls.
 * GetInstance wraps the pointer from Module1.lq with Singleton ownership and no parent. SetNotify
 * passes the notify wrapper's raw handle, or a null pointer when notify is null, to Module1.lp.
 * Both classes build wrappers through InternalFactory, which calls GetOwnership before returning,
 * and read their raw pointer through GetNativePtr.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcRmSelectionSetsFoundCommentNotify : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Passes the NativeHandleInit straight to the base NativeHandle. Being protected, it is
        /// reached only through InternalFactory or a derived class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmSelectionSetsFoundCommentNotify(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
               ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmSelectionSetsFoundCommentNotify native = new LcRmSelectionSetsFoundCommentNotify(ref reserved);
            // GetOwnership is applied before the wrapper leaves the factory, matching the other
            // wrappers in this namespace.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native);
            return native;
        }

        /// <summary>
        /// Always false; the U1 marshalling makes the bool travel as one byte.
        /// </summary>
        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }
        internal unsafe global::LcRmSelectionSetsFoundCommentNotify* GetNativePtr()
        {
            // SetNotify does not use this for its argument. It reads the notify handle through
            // NativeHandleImpl.GetHandle directly, so a null argument can become IntPtr.Zero.
            void* ptr = (void*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcRmSelectionSetsFoundCommentNotify*)ptr;
        }
    }
    
    public partial class LcRmSelectionSetsCommentsSet : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmSelectionSetsCommentsSet(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
               ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            // Constructs the comments-set wrapper and applies GetOwnership. InternalCreator and
            // GetInstance both reach the constructor through here.
            LcRmSelectionSetsCommentsSet native = new LcRmSelectionSetsCommentsSet(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native);
            return native;
        }

        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcRmSelectionSetsCommentsSet InternalCreator(System.IntPtr handleIn,
               Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
               Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            LcRmSelectionSetsCommentsSet native = null;
            global::LcRmSelectionSetsCommentsSet* railhandle = (global::LcRmSelectionSetsCommentsSet*)handleIn.ToPointer();
            // A null pointer gives null. GetInstance therefore returns null when Module1.lq yields
            // a null pointer.
            if (railhandle != null)
            {
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(railhandle, ownership, parent);
                native = (LcRmSelectionSetsCommentsSet)InternalFactory(ref init);
            }
            return native;
        }
        internal unsafe global::LcRmSelectionSetsCommentsSet* GetNativePtr()
        {
            void* ptr = (void*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcRmSelectionSetsCommentsSet*)ptr;
        }

        /// <summary>
        /// Initialize the Selection Sets Comments Set Object
        /// </summary>
        public static void Initialise()
        {
            Module1.lt();
        }

        /// <summary>
        /// Terminate the Selection Sets Comments Set Object
        /// </summary>
        public static void Terminate()
        {
            Module1.ls();
        }

        /// <summary>
        /// Check if initialised.
        /// </summary>
        /// <returns>"Flag to indicate whether Initialised or not"</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return Module1.lr();
        }

        /// <summary>
        /// Get instance of Saved Item Comments Set.
        /// </summary>
        /// <returns>"Instance of Saved Item Comments Set"</returns>
        public static unsafe LcRmSelectionSetsCommentsSet GetInstance()
        {
            // Each call goes through InternalCreator and so builds a new wrapper object around
            // whatever pointer Module1.lq returns. Singleton ownership and a null parent tie that
            // wrapper to no other handle.
            return InternalCreator(new System.IntPtr((void*)Module1.lq()), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Singleton, (Autodesk.Pelvotor.Api.NativeHandle)null);
        }

        /// <summary>
        /// Set Notification. 
        /// </summary>
        public unsafe void SetNotify(LcRmSelectionSetsFoundCommentNotify notify)
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            // This set's pointer is fetched before notify is validated. A disposed notify
            // therefore throws ArgumentException only after RuntimeChecks has passed for this set.
            global::LcRmSelectionSetsCommentsSet* railreturn = this.GetNativePtr();
            // null is accepted; only a disposed wrapper is rejected. For example, SetNotify(null)
            // skips the throw and passes a null pointer to Module1.lp.
            if (notify != null && notify.IsDisposed)
            {
                throw new ArgumentException("Argument 'notify' has been Disposed", "notify");
            }
            global::LcRmSelectionSetsFoundCommentNotify* railnotify = (global::LcRmSelectionSetsFoundCommentNotify*)((notify == null) ? System.IntPtr.Zero : (System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(notify));
            Module1.lp(railreturn, railnotify);
            // Both KeepAlive calls come after Module1.lp, so neither wrapper can be collected
            // while lp is using their raw pointers.
            GC.KeepAlive(notify);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Retrieves the Comment owner property stored in the XML holding the Saved Item Comments.
        /// </summary>
        public string CommentOwnerName { get { string CommentOwnerName; GetCommentOwnerName(out CommentOwnerName); return CommentOwnerName; } }
    }
}
