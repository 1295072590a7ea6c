/*
 * Wraps a native error record in a NativeHandle subclass whose getter-only properties report the
 * failing task, the job, a description, details, the task state and the creation time. A wrapper
 * is made by InternalCreator, which packs a raw pointer into a NativeHandleInit and passes it
 * through InternalFactory; the constructor is protected, so that factory is the public route. Each
 * private getter keeps one order: RuntimeChecks on this object, fetch the raw pointer with
 * GetNativePtr, make one Module1 call, then GC.KeepAlive. ValueEquals hands the raw pointers of
 * two wrappers to a single native comparison.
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
    public partial class LcGrErrorDesc : Autodesk.Pelvotor.Api.NativeHandle
    {
        #region Object lifetime management
        /// <summary>
        /// Protected, so code outside the class hierarchy cannot build a wrapper and must go
        /// through InternalFactory; the init struct is passed by reference straight to the base
        /// constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
        protected LcGrErrorDesc(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// The 'new' modifier hides the base factory with the same signature.
        /// NativeHandleImpl.GetOwnership is called on the fresh wrapper before it is returned. The
        /// result is typed as NativeHandle, so InternalCreator casts it back.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var instance = new LcGrErrorDesc(ref reserved);

            NativeHandleImpl.GetOwnership(instance);

            return instance;
        }
        #endregion

        /// <summary>
        /// The getter returns false unconditionally; the U1 attribute marshals the bool as a single
        /// byte for native callers.
        /// </summary>
        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A null native pointer gives null instead of a wrapper around nothing, so callers must
        /// check for null. The 'as' cast yields null only if InternalFactory returned some other
        /// type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcGrErrorDesc InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            var handle = (global::LcGrErrorDesc*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }


            var nhi = new NativeHandleInit(handle, ownership, parent);
            return InternalFactory(ref nhi) as LcGrErrorDesc;
        }

        /// <summary>
        /// Casts the handle stored in the base back to the native type. KeepAlive here holds the
        /// wrapper reachable only up to this return, which is why each caller calls KeepAlive again
        /// after its own native call.
        /// </summary>
        internal unsafe global::LcGrErrorDesc* GetNativePtr()
        {
            var p = (global::LcGrErrorDesc*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return p;
        }

        #region Getters/Setters
        private unsafe string GetTaskName()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The managed string is built before the KeepAlive below, so this wrapper stays
            // reachable while the native data is being read.
            var _result = new string(global::Module1.rr(GetNativePtr()));
            // Without this the wrapper could be collected as soon as its raw pointer was fetched,
            // while the native call was still using it.
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// Name of error task, ie. Import To Disk, Notification etc.
        /// </summary>
        public string TaskName
        {
            get
            {
                return GetTaskName();
            }
        }

        private unsafe string GetJobId()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var _result = new string(global::Module1.rs(GetNativePtr()));
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// Id of job which is generating this error. May be null
        /// </summary>
        public string JobId
        {
            get
            {
                return GetJobId();
            }
        }

        private unsafe string GetDescription()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var _result = new string(global::Module1.rt(GetNativePtr()));
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// User-friendly description of error
        /// </summary>
        public string Description
        {
            get
            {
                return GetDescription();
            }
        }

        private unsafe string GetDetails()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var _result = new string(global::Module1.ru(GetNativePtr()));
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// Further detail of why the error occurred
        /// </summary>
        public string Details
        {
            get
            {
                return GetDetails();
            }
        }

        private unsafe LcGrErrorDescErrorState GetErrorState()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var _result = global::Module1.rv(GetNativePtr());
            GC.KeepAlive(this);
            // An integer cast to an enum is not validated, so a native value with no matching
            // member comes through as a bare number.
            return (LcGrErrorDescErrorState)_result;
        }
        /// <summary>
        /// The state of a task at time of error
        /// </summary>
        public LcGrErrorDescErrorState ErrorState
        {
            get
            {
                return GetErrorState();
            }
        }

        private unsafe System.DateTime GetCreationTime()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            System.DateTime _result;
            // The native value from rw goes through uk, whose result is taken as a DateTime tick
            // count (100 ns units since 0001-01-01) and labelled UTC. For example,
            // 621355968000000000 ticks is 1970-01-01 00:00 UTC. A count outside DateTime's range
            // throws ArgumentOutOfRangeException.
            var _ref = global::Module1.rw(GetNativePtr());
            _result = new DateTime(global::Module1.uk(_ref), DateTimeKind.Utc);
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// Creation time of error in UTC time
        /// </summary>
        public System.DateTime CreationTime
        {
            get
            {
                return GetCreationTime();
            }
        }
        #endregion

        #region Instance methods
        /// <summary>
        /// Compares the field values of this and rhs for equality, true if all equal
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ValueEquals(LcGrErrorDesc rhs)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // This wrapper is checked and its pointer fetched before rhs is validated, so a
            // problem with this object is raised first.
            var _this = GetNativePtr();
            // Both sides are cast to NativeHandle so that any == defined on that type applies. A
            // null rhs throws ArgumentNullException and a disposed one throws ArgumentException,
            // both before any native call.
            if (((Autodesk.Pelvotor.Api.NativeHandle)null == (Autodesk.Pelvotor.Api.NativeHandle)rhs))
                throw new System.ArgumentNullException("rhs", "Argument 'rhs' is null");
            if ((object)rhs != null && rhs.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'rhs' has been Disposed", "rhs");
            }
            // The raw pointer of rhs is read from its handle directly. The two KeepAlive calls
            // after it hold both wrappers reachable until the native comparison has returned.
            var _result = global::Module1.sa(_this, (global::LcGrErrorDesc*)NativeHandleImpl.GetHandle(rhs));
            GC.KeepAlive(rhs);
            GC.KeepAlive(this);
            return _result;
        }
        #endregion
    };
}
