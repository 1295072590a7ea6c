/*
 * Wraps a native project-description object as a NativeHandle that exposes its name, id and
 * account id, along with a native value comparison. InternalCreator turns a raw pointer into a
 * wrapper through InternalFactory and NativeHandleImpl.GetOwnership, and returns null for a null
 * pointer. The string getters run RuntimeChecks, read through GetNativePtr and copy the native
 * null-terminated characters into new managed strings.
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
	/// <summary>
	/// <para>
	///        Design for a Z/Proj/Model's basic attributes; Name and ID.
	///        Named "Project" as that's more meaningful than individual items.
	///      </para>
	/// </summary>
	public partial class LcGrProjectDesc : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] protected LcGrProjectDesc(ref NativeHandleInit init):base(ref init)
		{}

		[EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var wrapper = new LcGrProjectDesc(ref reserved);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;

		}
		private unsafe string GetName()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// A null native pointer produces an empty string rather than null.
			return new string(global::NativeMethods.LcGrProjectDescGetName(GetNativePtr()));;

		}
		private unsafe string GetAccountId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			return new string(global::NativeMethods.LcGrProjectDescGetAccountId(GetNativePtr()));;

		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ValueEquals(LcGrProjectDesc rhs)
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			var warg_0 = GetNativePtr();
			// rhs must be non-null and not disposed; either failure throws before the native
			// ValueEquals call, after this instance has passed RuntimeChecks.
			if (null == rhs)
			{
				throw new ArgumentNullException("rhs", @"Argument 'rhs' is null");
			}
			if (rhs != null && rhs.IsDisposed)
			{
				throw new ArgumentException(@"Argument 'rhs' has been Disposed", "rhs");
			}
			var warg_1 = ((global::LcGrProjectDesc*)((NativeHandleImpl.GetHandle(rhs)).ToPointer()));
			  bool ret = global::NativeMethods.LcGrProjectDescValueEquals(warg_0, warg_1);
			  // Holds rhs alive until the native call has read it.
			  GC.KeepAlive(rhs);
			  return ret;

		}
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{

				// Always false, so this wrapper reports itself as writable even though its shown
				// properties only read.
				return false;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]public static unsafe LcGrProjectDesc InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{


			var native = ((global::LcGrProjectDesc*)handleIn.ToPointer());
			// Null in, null out: no wrapper is made for a null pointer.
			if(native == null) {return null;};
	 		var init = new NativeHandleInit(native, ownership, parent);
            return (LcGrProjectDesc)InternalFactory(ref init);
		}

        internal unsafe global::LcGrProjectDesc *GetNativePtr()
		{
			// No disposal check happens here; the getters and ValueEquals call RuntimeChecks
			// before using this pointer.
			return (global::LcGrProjectDesc*)NativeHandleImpl.GetHandle(this);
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
		    return GetId();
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

	}
}
