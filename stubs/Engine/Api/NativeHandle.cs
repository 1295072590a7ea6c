// Engine stand-in: the managed base of the newer engine wrappers (NativeHandle family). The native
// engine is not in the files; a handle here is the address of a block that NativeObjects hands out.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public abstract partial class NativeHandle : IDisposable
    {
        internal IntPtr m_handle;
        internal NativeHandleOwnership m_ownership;
        internal NativeHandle m_parent;

        // For the stand-in's value types that are NativeHandles in the host API but keep their value
        // managed (NamedConstant): no native block.
        protected NativeHandle()
        {
        }

        protected NativeHandle(ref NativeHandleInit init)
        {
            m_handle = init.Handle;
            m_ownership = init.Ownership;
            m_parent = init.Parent;
        }

        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return null;
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsDisposed
        {
            get { return m_handle == IntPtr.Zero; }
        }

        protected virtual unsafe void* InternalWR()
        {
            return m_handle.ToPointer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            m_handle = IntPtr.Zero;
            m_parent = null;
        }
    }
}

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public enum NativeHandleOwnership
    {
        NotOwned,
        Owned,
        OwnedChild,
        Owner,
        Exclusive,
        Adopted,
        Borrowed,
        Explicit,
        Singleton,
        ExternalOwner,
        OwnedExternally,
        HandleOwnershipWeak,
        HandleIsOwnerIfNotNull,
        UnmanagedCopy
    }

    public struct NativeHandleInit
    {
        internal IntPtr Handle;
        internal NativeHandleOwnership Ownership;
        internal Autodesk.Pelvotor.Api.NativeHandle Parent;

        public unsafe NativeHandleInit(void* handle, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
            : this(new IntPtr(handle), ownership, parent)
        {
        }

        public NativeHandleInit(IntPtr handle, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            Handle = handle;
            Ownership = ownership;
            Parent = parent;
        }
    }

    public static class NativeHandleImpl
    {
        public static void RuntimeChecks(Autodesk.Pelvotor.Api.NativeHandle handle, bool Running)
        {
            if (handle.IsDisposed)
                throw new ObjectDisposedException(handle.GetType().Name);
        }

        public static IntPtr GetHandle(Autodesk.Pelvotor.Api.NativeHandle handle)
        {
            return handle == null ? IntPtr.Zero : handle.m_handle;
        }

        // The older PelvoTor.clr wrappers (LcNvCamera, LcOaClipPlaneSet, LcOaViewer, the kernel classes ...)
        // that newer callers are pointed at or pass: their handle is the native pointer they wrap.
        public static IntPtr GetHandle(PelvoTor.clr.NWBase handle)
        {
            return handle == null ? IntPtr.Zero : (IntPtr)handle.Handle;
        }

        public static void GetOwnership(Autodesk.Pelvotor.Api.NativeHandle handle)
        {
        }

        // The engine ties an object to one document; the stand-in has one object space, so every
        // object belongs to the caller's document.
        public static bool InitDocumentObject(Autodesk.Pelvotor.Api.NativeHandle obj, Autodesk.Pelvotor.Api.NativeHandle owner)
        {
            return true;
        }

        public static unsafe string MarshalFromAscii(sbyte* text)
        {
            return text == null ? null : new string(text);
        }

        // The older wrappers (PelvoTor.clr NWBase) that the newer wrappers derive from or take as
        // arguments where no newer copy exists: the same handle, held by the older base.
        public static unsafe System.ValueType OlderInit(ref NativeHandleInit init)
        {
            var type = init.Ownership == NativeHandleOwnership.Owned ? PelvoTor.clr.NWInit.EPtrType.eOWN : PelvoTor.clr.NWInit.EPtrType.eDOES_NOT_OWN;
            return new PelvoTor.clr.NWInit(init.Handle.ToPointer(), type, null);
        }

        public static T WrapOlder<T>(IntPtr handle) where T : PelvoTor.clr.NWBase
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, NativeHandleOwnership.NotOwned, null);
            return (T)Activator.CreateInstance(typeof(T), OlderInit(ref init));
        }

        public static void RuntimeChecks(PelvoTor.clr.NWBase handle, bool Running)
        {
            if (handle.Handle == IntPtr.Zero)
                throw new ObjectDisposedException(handle.GetType().Name);
        }

        public static void GetOwnership(PelvoTor.clr.NWBase handle)
        {
        }

        public static bool IsDisposed(PelvoTor.clr.NWBase handle)
        {
            return handle.Handle == IntPtr.Zero;
        }

        public static bool InitDocumentObject(object obj, object owner)
        {
            return true;
        }
    }
}
