using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api;
using System.ComponentModel;
using Autodesk.Pelvotor.Api.Interop;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcGrFileDesc : NativeHandle
	{
		/// <summary>
		/// Only InternalFactory should construct this wrapper, so the ownership call that follows
		/// it is never skipped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] protected LcGrFileDesc(ref NativeHandleInit init):base(ref init)
		{}

		[EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// The wrapper is built first and takes ownership next, so a constructor that throws
			// leaves no native object claimed by a half-made wrapper.
			var wrapper = new LcGrFileDesc(ref reserved);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;

		}
		private unsafe string GetName()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// The native string is copied into a managed string here, so the result stays valid
			// after this record is disposed.
			return new string(global::NativeMethods.LcGrFileDescGetName(GetNativePtr()));;

		}
		private unsafe LcGrFileDescFileType GetFileType()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// The native enum is cast through int, so a native value with no managed member comes
			// through as a bare number rather than failing.
			return (LcGrFileDescFileType)((int)global::NativeMethods.LcGrFileDescGetFileType(GetNativePtr()));
		}
		private unsafe string GetAccountId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			return new string(global::NativeMethods.LcGrFileDescGetAccountId(GetNativePtr()));;

		}
		private unsafe LcGrFileDescParseStatus GetParseStatus()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			return (LcGrFileDescParseStatus)((int)global::NativeMethods.LcGrFileDescGetParseStatus(GetNativePtr()));
		}
		private unsafe int GetVersionNum()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// VersionNum is read from the native side on every call; it is not cached in the
			// wrapper.
			return (System.Int32)global::NativeMethods.LcGrFileDescGetVersionNum(GetNativePtr());;

		}
		private unsafe DateTime GetModificationTime()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// Native time is converted to ticks and tagged UTC; convert it with ToLocalTime before
			// showing it to the user.
			return new DateTime((global::NativeMethods.ToDateTimeTicks(global::NativeMethods.LcGrFileDescGetModificationTime(GetNativePtr()))), DateTimeKind.Utc);
		}
		private unsafe DateTime GetCreationTime()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			return new DateTime((global::NativeMethods.ToDateTimeTicks(global::NativeMethods.LcGrFileDescGetCreationTime(GetNativePtr()))), DateTimeKind.Utc);
		}
		private unsafe string GetCreatedBy()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			return new string(global::NativeMethods.LcGrFileDescGetCreatedBy(GetNativePtr()));;

		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ValueEquals(LcGrFileDesc rhs)
		{
			// The check runs on this wrapper before rhs is looked at, so a disposed receiver fails
			// even when rhs is null.
			NativeHandleImpl.RuntimeChecks(this, true);
			var warg_0 = GetNativePtr();
			if (null == rhs)
			{
				throw new ArgumentNullException("rhs", @"Argument 'rhs' is null");
			}
			// The null test in this condition always passes, because null was rejected just above.
			if (rhs != null && rhs.IsDisposed)
			{
				throw new ArgumentException(@"Argument 'rhs' has been Disposed", "rhs");
			}
			var warg_1 = ((global::LcGrFileDesc*)((NativeHandleImpl.GetHandle(rhs)).ToPointer()));
			  bool ret = global::NativeMethods.LcGrFileDescValueEquals(warg_0, warg_1);
			  // KeepAlive stops rhs from being finalised while the native comparison still reads
			  // its pointer.
			  GC.KeepAlive(rhs);
			  return ret;

		}
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{

				return false;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]public static unsafe LcGrFileDesc InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{


			var native = ((global::LcGrFileDesc*)handleIn.ToPointer());
			// A null native pointer yields a null wrapper rather than an exception, so callers
			// must check the result.
			if(native == null) {return null;};
	 		var init = new NativeHandleInit(native, ownership, parent);
            return (LcGrFileDesc)InternalFactory(ref init);
		}

        internal unsafe global::LcGrFileDesc *GetNativePtr()
		{
			return (global::LcGrFileDesc*)NativeHandleImpl.GetHandle(this);
        }



		/// <summary>
		///	<para>
        ///      Gets the Local Name
        ///    </para>
		/// </summary>
	  public string Name
	  {
		  get
		  {
		    return GetName();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the UUID
        ///    </para>
		/// </summary>
	  public Guid Id
	  {
		  get
		  {
		    // GetId, GetProjectId, GetParentId, GetVersionId and GetUriDesc are defined in another
		    // part of this partial class.
		    return GetId();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the File Type
        ///    </para>
		/// </summary>
	  public LcGrFileDescFileType Type
	  {
		  get
		  {
		    return GetFileType();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the User's Schedule 'A' Account ID
        ///    </para>
		/// </summary>
	  public string AccountId
	  {
		  get
		  {
		    return GetAccountId();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the User's Project from Schedule 'A'
        ///    </para>
		/// </summary>
	  public Guid ProjectId
	  {
		  get
		  {
		    return GetProjectId();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the Parse Status of a container. Gets ParseStatusFull on all other types.
        ///    </para>
		/// </summary>
	  public LcGrFileDescParseStatus ParseStatus
	  {
		  get
		  {
		    return GetParseStatus();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the Parent (that is a containing Folder or Container) UUID
        ///    </para>
		/// </summary>
	  public Guid ParentId
	  {
		  get
		  {
		    return GetParentId();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the Version Number
        ///    </para>
		/// </summary>
	  public int VersionNum
	  {
		  get
		  {
		    return GetVersionNum();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the Version UUID
        ///    </para>
		/// </summary>
	  public Guid VersionId
	  {
		  get
		  {
		    return GetVersionId();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the Modifiication Time
        ///    </para>
		/// </summary>
	  public DateTime ModificationTime
	  {
		  get
		  {
		    return GetModificationTime();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the Creation Time
        ///    </para>
		/// </summary>
	  public DateTime CreationTime
	  {
		  get
		  {
		    return GetCreationTime();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the ID or Name of the user that created this file
        ///    </para>
		/// </summary>
	  public string CreatedBy
	  {
		  get
		  {
		    return GetCreatedBy();
		  }
  	  }
 
 
  		/// <summary>
		///	<para>
        ///      Gets the struct of IDs for consumption by core SDK
        ///    </para>
		/// </summary>
	  public LcGrUriDesc Ids
	  {

		  get
		  {
			// Ids bundles the identifiers into one struct so they can be passed to the core SDK
			// together.
			return GetUriDesc();
		  }
  	  }

	}
}
