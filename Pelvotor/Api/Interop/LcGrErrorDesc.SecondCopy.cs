/*
 * Wraps a native error-description object as a managed NativeHandle and exposes its task name, job
 * id, description, details, error state and creation time as read-only properties. Instances come
 * from InternalCreator, which turns a raw pointer into a wrapper through InternalFactory, or
 * returns null for a null pointer. Each property forwards to a private getter. The getter runs
 * NativeHandleImpl.RuntimeChecks, fetches the pointer with GetNativePtr and converts the native
 * result: strings are copied, the state is cast through int, and times become UTC DateTime values.
 */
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
	public class LcGrErrorDesc : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] protected LcGrErrorDesc(ref NativeHandleInit init):base(ref init)
		{}

		/// <summary>
		/// Every wrapper built here passes through NativeHandleImpl.GetOwnership before it is
		/// returned, and InternalCreator relies on this path rather than calling the constructor
		/// itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var wrapper = new LcGrErrorDesc(ref reserved);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;

		}
		private unsafe string GetTaskName()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// new string(char*) copies characters up to the first null terminator into a managed
			// string, and a null pointer gives an empty string rather than null.
			return new string(global::NativeMethods.LcGrErrorDescGetTaskName(GetNativePtr()));;

		}
		private unsafe string GetJobId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			return new string(global::NativeMethods.LcGrErrorDescGetJobId(GetNativePtr()));;

		}
		private unsafe string GetDescription()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			return new string(global::NativeMethods.LcGrErrorDescGetDescription(GetNativePtr()));;

		}
		private unsafe string GetDetails()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			return new string(global::NativeMethods.LcGrErrorDescGetDetails(GetNativePtr()));;

		}
		private unsafe LcGrErrorDescErrorState GetErrorState()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// The cast through int does not validate, so a native value with no matching
			// LcGrErrorDescErrorState member still comes back as that number in the enum.
			return (LcGrErrorDescErrorState)((int)global::NativeMethods.LcGrErrorDescGetErrorState(GetNativePtr()));
		}
		private unsafe DateTime GetCreationTime()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// The native time is converted to DateTime ticks and tagged DateTimeKind.Utc, so
			// callers comparing it with local times need to convert first.
			return new DateTime((global::NativeMethods.ToDateTimeTicks(global::NativeMethods.LcGrErrorDescGetCreationTime(GetNativePtr()))), DateTimeKind.Utc);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ValueEquals(LcGrErrorDesc rhs)
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			var warg_0 = GetNativePtr();
			// A null rhs throws ArgumentNullException and a disposed one throws ArgumentException,
			// after this instance has already passed RuntimeChecks.
			if (null == rhs)
			{
				throw new ArgumentNullException("rhs", @"Argument 'rhs' is null");
			}
			if (rhs != null && rhs.IsDisposed)
			{
				throw new ArgumentException(@"Argument 'rhs' has been Disposed", "rhs");
			}
			var warg_1 = ((global::LcGrErrorDesc*)((NativeHandleImpl.GetHandle(rhs)).ToPointer()));
			  bool ret = global::NativeMethods.LcGrErrorDescValueEquals(warg_0, warg_1);
			  // Keeps rhs reachable until the native comparison returns, so the garbage collector
			  // cannot finalize it while its pointer is in use.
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
		[EditorBrowsable(EditorBrowsableState.Never)]public static unsafe LcGrErrorDesc InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{


			var native = ((global::LcGrErrorDesc*)handleIn.ToPointer());
			// A null native pointer yields null instead of a wrapper, so callers must handle a
			// null result.
			if(native == null) {return null;};
	 		var init = new NativeHandleInit(native, ownership, parent);
            return (LcGrErrorDesc)InternalFactory(ref init);
		}

        internal unsafe global::LcGrErrorDesc *GetNativePtr()
		{
			return (global::LcGrErrorDesc*)NativeHandleImpl.GetHandle(this);
        }



		/// <summary>
		///	<para>
        ///      Gets the Job Step Label
        ///    </para>
		/// </summary>
	  public string TaskName
	  {
		  get
		  {
		    return GetTaskName();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the Job ID
        ///    </para>
		/// </summary>
	  public string JobId
	  {
		  get
		  {
		    return GetJobId();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the Job Description
        ///    </para>
		/// </summary>
	  public string Description
	  {
		  get
		  {
		    return GetDescription();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the Details
        ///    </para>
		/// </summary>
	  public string Details
	  {
		  get
		  {
		    return GetDetails();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets the State
        ///    </para>
		/// </summary>
	  public LcGrErrorDescErrorState ErrorState
	  {
		  get
		  {
		    return GetErrorState();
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

	}
}
