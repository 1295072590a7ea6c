/*
 * Wraps a native file descriptor in a NativeHandle subclass whose getter-only properties report
 * the file's name, identifiers, type, parse status, version number, timestamps and creator, plus
 * an LcGrUriDesc through Ids. Wrappers come from InternalCreator, which turns a raw pointer into a
 * NativeHandleInit and passes it through InternalFactory; the constructor is protected. Getters
 * such as GetName, GetFileType and GetVersionNum all follow one order: RuntimeChecks,
 * GetNativePtr, a single Module1 call, then GC.KeepAlive on this wrapper. String results become
 * managed strings, integer codes are cast to enums, and timestamps become UTC DateTime values.
 * ValueEquals compares two descriptors on the native side.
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
    public partial class LcGrFileDesc : Autodesk.Pelvotor.Api.NativeHandle
    {
        #region Object lifetime management
        /// <summary>
        /// Protected, so outside code cannot construct a wrapper and must use InternalFactory; the
        /// init struct goes by reference to the base constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
        protected LcGrFileDesc(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Hides the base factory with 'new'. NativeHandleImpl.GetOwnership runs on the new wrapper
        /// before it is returned as a plain NativeHandle.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var instance = new LcGrFileDesc(ref reserved);

            NativeHandleImpl.GetOwnership(instance);

            return instance;
        }
        #endregion

        /// <summary>
        /// Reports false unconditionally, marshalled as a one-byte bool.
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
        /// A null pointer returns null rather than a wrapper. Otherwise the pointer, ownership and
        /// parent travel together in NativeHandleInit, and the 'as' cast restores the concrete type
        /// from the factory's NativeHandle result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcGrFileDesc InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            var handle = (global::LcGrFileDesc*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }


            var nhi = new NativeHandleInit(handle, ownership, parent);
            return InternalFactory(ref nhi) as LcGrFileDesc;
        }

        /// <summary>
        /// Recovers the typed native pointer from the base handle. Callers still need their own
        /// KeepAlive once their native call is done, because the one here only covers this method.
        /// </summary>
        internal unsafe global::LcGrFileDesc* GetNativePtr()
        {
            var p = (global::LcGrFileDesc*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return p;
        }

        #region Getters/Setters
        private unsafe string GetName()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The managed string is built from the Module1 result while this wrapper is still held
            // alive by the KeepAlive that follows.
            var _result = new string(global::Module1.qt(GetNativePtr()));
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// User-friendly name of file, ie. Test Page
        /// </summary>
        public string Name
        {
            get
            {
                return GetName();
            }
        }
        /// <summary>
        /// Instance Id which uniquely identifies a specific 'Branch' of a 'File'
        /// </summary>
        public System.Guid Id
        {
            get
            {
                return GetId();
            }
        }

        private unsafe LcGrFileDescFileType GetFileType()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The enum cast does not check the value, so a native code outside
            // LcGrFileDescFileType is passed on unchanged.
            var _result = global::Module1.qv(GetNativePtr());
            GC.KeepAlive(this);
            return (LcGrFileDescFileType)_result;
        }
        /// <summary>
        /// Type of file the descriptor represents
        /// </summary>
        public LcGrFileDescFileType Type
        {
            get
            {
                return GetFileType();
            }
        }

        private unsafe string GetAccountId()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var _result = new string(global::Module1.qw(GetNativePtr()));
            GC.KeepAlive(this);
            return _result;
        }
        public string AccountId
        {
            get
            {
                return GetAccountId();
            }
        }

        public System.Guid ProjectId
        {
            get
            {
                return GetProjectId();
            }
        }

        private unsafe LcGrFileDescParseStatus GetParseStatus()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // As with Type, an undefined native code comes back as an unnamed
            // LcGrFileDescParseStatus value rather than an error.
            var _result = global::Module1.qy(GetNativePtr());
            GC.KeepAlive(this);
            return (LcGrFileDescParseStatus)_result;
        }
        /// <summary>
        /// Indicates whether a Pelvotor cache has been created
        /// </summary>
        public LcGrFileDescParseStatus ParseStatus
        {
            get
            {
                return GetParseStatus();
            }
        }
        
        public System.Guid ParentId
        {
            get
            {
                return GetParentId();
            }
        }

        private unsafe int GetVersionNum()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The native int is returned exactly as read, with no range check.
            var _result = global::Module1.ra(GetNativePtr());
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// Version of the trimble connect file. 1 for the first version. Each new revision incremnents this number
        /// </summary>
        public int VersionNum
        {
            get
            {
                return GetVersionNum();
            }
        }

        public System.Guid VersionId
        {
            get
            {
                return GetVersionId();
            }
        }

        private unsafe System.DateTime GetModificationTime()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            System.DateTime _result;
            // The value from rc goes through uk, and the result is used as a DateTime tick count
            // marked UTC. For example, 621355968000000000 ticks is 1970-01-01 00:00 UTC, and a
            // count outside DateTime's range throws ArgumentOutOfRangeException.
            var _ref = global::Module1.rc(GetNativePtr());
            _result = new DateTime(global::Module1.uk(_ref), DateTimeKind.Utc);
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// Time of last modification in UTC time.
        /// </summary>
        public System.DateTime ModificationTime
        {
            get
            {
                return GetModificationTime();
            }
        }

        private unsafe System.DateTime GetCreationTime()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            System.DateTime _result;
            // Converted in the same way as ModificationTime, but from the rd accessor.
            var _ref = global::Module1.rd(GetNativePtr());
            _result = new DateTime(global::Module1.uk(_ref), DateTimeKind.Utc);
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// Time of creation in UTC time
        /// </summary>
        public System.DateTime CreationTime
        {
            get
            {
                return GetCreationTime();
            }
        }

        private unsafe string GetCreatedBy()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var _result = new string(global::Module1.re(GetNativePtr()));
            GC.KeepAlive(this);
            return _result;
        }
        /// <summary>
        /// Originator of the revision
        /// </summary>
        public string CreatedBy
        {
            get
            {
                return GetCreatedBy();
            }
        }
        #endregion

        #region Instance methods
        /// <summary>
        /// Compares the field values of this and rhs for equality, true if all equal
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ValueEquals(LcGrFileDesc rhs)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // This wrapper's pointer is taken before rhs is checked, so a failing check on this
            // object comes before any argument error.
            var _this = GetNativePtr();
            // A null rhs throws ArgumentNullException and a disposed rhs throws ArgumentException,
            // before any native call is made.
            if (((Autodesk.Pelvotor.Api.NativeHandle)null == (Autodesk.Pelvotor.Api.NativeHandle)rhs))
                throw new System.ArgumentNullException("rhs", "Argument 'rhs' is null");
            if ((object)rhs != null && rhs.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'rhs' has been Disposed", "rhs");
            }
            // The raw pointer of rhs is passed next to this one. KeepAlive on both after the call
            // holds each wrapper reachable until the native comparison returns.
            var _result = global::Module1.rf(_this, (global::LcGrFileDesc*)NativeHandleImpl.GetHandle(rhs));
            GC.KeepAlive(rhs);
            GC.KeepAlive(this);
            return _result;
        }
        #endregion
        /// <summary>
        /// A getter-only property; each read calls GetUriDesc.
        /// </summary>
        public LcGrUriDesc Ids
        {
            get
            {
                return GetUriDesc();
            }
        }

    };
}
