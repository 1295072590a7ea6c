/*
 * Wraps a native project descriptor in a NativeHandle subclass whose getter-only properties return
 * the project's name, id and account id. InternalCreator builds wrappers from raw pointers through
 * InternalFactory. Each private getter runs RuntimeChecks, fetches the pointer with GetNativePtr,
 * makes one Module1 call and then calls GC.KeepAlive, so the wrapper outlives the native read.
 * ValueEquals validates its argument and then compares both native objects in a single call.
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
    public partial class LcGrProjectDesc : Autodesk.Pelvotor.Api.NativeHandle
    {
        #region Object lifetime management
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcGrProjectDesc(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Hides the base factory with 'new'. NativeHandleImpl.GetOwnership runs on each new
        /// wrapper before it is returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var instance = new LcGrProjectDesc(ref reserved);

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

        /// <summary>
        /// A null native pointer yields null. Any other pointer is packed with its ownership and
        /// parent into NativeHandleInit and cast back from the factory's NativeHandle result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcGrProjectDesc InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            var handle = (global::LcGrProjectDesc*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }


            var nhi = new NativeHandleInit(handle, ownership, parent);
            return InternalFactory(ref nhi) as LcGrProjectDesc;
        }

        internal unsafe global::LcGrProjectDesc* GetNativePtr()
        {
            var p = (global::LcGrProjectDesc*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return p;
        }

        #region Getters/Setters
        private unsafe string GetName()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The string is built before the KeepAlive below, so the wrapper cannot be collected
            // while the native name is read.
            var _result = new string(global::Module1.rk(GetNativePtr()));
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// User-friendly name of project, ie. New Office
        /// </summary>
        public string Name
        {
            get
            {
                return GetName();
            }
        }
        /// <summary>
        /// Id which uniquely identifies each Trimble Connect project.
        /// </summary>
        public System.Guid Id
        {
            get
            {
                return GetId();
            }
        }

        private unsafe string GetAccountId()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Uses the same pattern as GetName, but through the rm accessor.
            var _result = new string(global::Module1.rm(GetNativePtr()));
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// Id of .Network Account which the project belongs to.
        /// </summary>
        public string AccountId
        {
            get
            {
                return GetAccountId();
            }
        }
        #endregion

        #region Instance methods
        /// <summary>
        /// Compares the field values of this and rhs for equality, true if all equal
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ValueEquals(LcGrProjectDesc rhs)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var _this = GetNativePtr();
            // The null check on rhs uses NativeHandle's == and throws ArgumentNullException. A
            // disposed rhs then throws ArgumentException, before the native comparison runs.
            if (((Autodesk.Pelvotor.Api.NativeHandle)null == (Autodesk.Pelvotor.Api.NativeHandle)rhs))
                throw new System.ArgumentNullException("rhs", "Argument 'rhs' is null");
            if ((object)rhs != null && rhs.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'rhs' has been Disposed", "rhs");
            }
            // KeepAlive on rhs and on this wrapper after the call holds both reachable until the
            // native comparison has finished with their pointers.
            var _result = global::Module1.rn(_this, (global::LcGrProjectDesc*)NativeHandleImpl.GetHandle(rhs));
            GC.KeepAlive(rhs);
            GC.KeepAlive(this);
            return _result;
        }
        #endregion
    };
}
