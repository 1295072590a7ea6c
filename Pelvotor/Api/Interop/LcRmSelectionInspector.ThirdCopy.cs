/*
 * Wraps native selection-inspector objects in managed NativeHandle classes. LcRmSelectionInspector
 * has static setup calls and instance methods that act on a native collection.
 * GetSelectionInspectorItem returns each indexed entry as an LcRmSelectionInspectorItem whose
 * parent is the inspector. Both classes create wrappers the same way: InternalCreator turns a raw
 * pointer into a NativeHandleInit, and InternalFactory constructs the object and calls
 * GetOwnership. Instance methods run RuntimeChecks, fetch the raw pointer through GetNativePtr and
 * pass it to Module1 entry points. Several of them then call GC.KeepAlive so the wrapper survives
 * until the native call returns.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Managed wrapper for one native selection-inspector item.
    /// LcRmSelectionInspector.GetSelectionInspectorItem hands these out with Explicit ownership,
    /// with the inspector as parent.
    /// </summary>
    public class LcRmSelectionInspectorItem : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void* InternalWR()
        {
            // Views this item's native pointer as an LcUWeakReferenceTarget and returns the
            // LcUWeakReferenceHandle pointer that Module1.jf yields for it.
            global::LcUWeakReferenceHandle* railreturn = Module1.jf((global::LcUWeakReferenceTarget*)this.GetNativePtr());
            // Keeps the wrapper reachable until Module1.jf has returned, so the GC cannot collect
            // it while its raw pointer is still in use.
            GC.KeepAlive(this);
            return railreturn;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmSelectionInspectorItem(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
               ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmSelectionInspectorItem native = new LcRmSelectionInspectorItem(ref reserved);
            // GetOwnership runs on the new wrapper before it is returned, so NativeHandleImpl's
            // ownership step has been applied to any object this factory hands out.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native);
            return native;
        }

        /// <summary>
        /// Reports false for every instance. The MarshalAs U1 attribute marshals the bool as a
        /// single byte.
        /// </summary>
        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcRmSelectionInspectorItem InternalCreator(System.IntPtr handleIn,
               Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
               Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            LcRmSelectionInspectorItem native = null;
            global::LcRmSelectionInspectorItem* railhandle = (global::LcRmSelectionInspectorItem*)handleIn.ToPointer();
            // A null native pointer yields null rather than a wrapper. For example,
            // InternalCreator(IntPtr.Zero, ...) returns null without calling InternalFactory.
            if (railhandle != null)
            {
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(railhandle, ownership, parent);
                native = (LcRmSelectionInspectorItem)InternalFactory(ref init);
            }
            return native;
        }
        internal unsafe global::LcRmSelectionInspectorItem* GetNativePtr()
        {
            // Reads the raw handle held by the base NativeHandle through
            // NativeHandleImpl.GetHandle and casts it to the native item type.
            void* ptr = (void*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcRmSelectionInspectorItem*)ptr;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetIsChildItem()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            // Module1.lh receives this item's raw pointer. The Convert.ToBoolean on the next line
            // is given a bool and returns it unchanged, so the result is lh's value as is.
            bool railreturn = Module1.lh(this.GetNativePtr());
            bool returnBool = Convert.ToBoolean(railreturn);
            GC.KeepAlive(this);
            return returnBool;
        }

        public unsafe Autodesk.Pelvotor.Api.ModelItem GetItem()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Chains two native calls: Module1.lg on this item's pointer, then Module1.jq on that
            // result. The final pointer is wrapped by ModelItem.InternalCustomCreator with this
            // item as parent.
            return Autodesk.Pelvotor.Api.ModelItem.InternalCustomCreator(new System.IntPtr(Module1.jq(Module1.lg(this.GetNativePtr()))), this);
        }
    }

    /// <summary>
    /// Managed wrapper for the native selection inspector. The static Initialise, Terminate and
    /// IsInitialised go straight to Module1 without an instance; the instance methods act on the
    /// native object behind this handle.
    /// </summary>
    public class LcRmSelectionInspector : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmSelectionInspector(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
               ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmSelectionInspector native = new LcRmSelectionInspector(ref reserved);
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
        public static unsafe LcRmSelectionInspector InternalCreator(System.IntPtr handleIn,
               Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
               Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            LcRmSelectionInspector native = null;
            global::LcRmSelectionInspector* railhandle = (global::LcRmSelectionInspector*)handleIn.ToPointer();
            if (railhandle != null)
            {
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(railhandle, ownership, parent);
                native = (LcRmSelectionInspector)InternalFactory(ref init);
            }
            return native;
        }
        internal unsafe global::LcRmSelectionInspector* GetNativePtr()
        {
            void* ptr = (void*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcRmSelectionInspector*)ptr;
        }

        public static void Initialise()
        {
            Module1.lf();
        }

        public static void Terminate()
        {
            Module1.le();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return Module1.ld();
        }

        public unsafe LcRmSelectionInspectorItem GetSelectionInspectorItem(int index)
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::LcRmSelectionInspectorItem* railreturn;
            // index is not range-checked here, so its valid range is whatever Module1.kz accepts.
            // The returned pointer is wrapped with Explicit ownership and this inspector as
            // parent, and a null pointer comes back as null.
            railreturn = Module1.kz(this.GetNativePtr(), index);
            GC.KeepAlive(index);
            return LcRmSelectionInspectorItem.InternalCreator(new System.IntPtr(railreturn), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Explicit, this);
        }

        public unsafe void MakeSelectionInspectorCollection()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            // Passes this inspector's pointer to Module1.ky after the checks; the KeepAlive that
            // follows holds the wrapper until ky returns.
            Module1.ky(this.GetNativePtr());
            GC.KeepAlive(this);
        }

        public unsafe void ClearSelectionInspectorCollection()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            // Same pattern as MakeSelectionInspectorCollection, but the pointer goes to
            // Module1.kx.
            Module1.kx(this.GetNativePtr());
            GC.KeepAlive(this);
        }
    }
}
