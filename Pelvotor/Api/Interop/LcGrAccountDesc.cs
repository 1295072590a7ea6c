/*
 * Wraps a native account descriptor pointer in a managed handle and exposes its name, id and user
 * type as strings, plus a native value comparison. Wrappers come from InternalCreator, which turns
 * a raw pointer, an ownership mode and a parent into an instance through InternalFactory. Each
 * accessor runs NativeHandleImpl.RuntimeChecks first, then gets the raw pointer from GetNativePtr,
 * calls the native function, and keeps the wrapper reachable until that call returns. The
 * CODE_ANALYSIS define keeps the SuppressMessage attributes on the built types, because that
 * attribute is conditional on the symbol.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

using Autodesk.Pelvotor.Internal.ApiImplementation;



public partial class LcGrAccountDesc : Autodesk.Pelvotor.Api.NativeHandle
{
	#region Internal

	// Stop anyone from creating one of these to cast on to the pointer
	[EditorBrowsable(EditorBrowsableState.Never)]
	[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	protected LcGrAccountDesc(ref NativeHandleInit init) : base(ref init)
	{
	}

	[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
	{
		LcGrAccountDesc result = new LcGrAccountDesc(ref reserved);
		// GetOwnership runs on every wrapper built here before it is returned, so instances made
		// through InternalCreator also pass through it.
		NativeHandleImpl.GetOwnership(result);
		return result;
	}

	public override System.Boolean IsReadOnly
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			// Every instance reports itself writable, whatever the state of the native object.
			return false;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public static unsafe LcGrAccountDesc
			InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
	{
		// A zero IntPtr becomes a null pointer, and then no wrapper is made. For example,
		// InternalCreator(IntPtr.Zero, ...) returns null rather than an empty handle.
		global::LcGrAccountDesc* ptr = (global::LcGrAccountDesc*)handleIn.ToPointer();
		if (ptr == null)
			return null;

		NativeHandleInit init = new NativeHandleInit(ptr, ownership, parent);
		return (LcGrAccountDesc)InternalFactory(ref init);
	}

	internal unsafe global::LcGrAccountDesc* GetNativePtr()
	{
		global::LcGrAccountDesc* result = (global::LcGrAccountDesc*)NativeHandleImpl.GetHandle(this);
		// KeepAlive holds the wrapper reachable until the handle has been read, so it cannot be
		// collected while GetHandle is still using it.
		GC.KeepAlive(this);
		return result;
	}
	#endregion // Internal

	private unsafe String GetName()
	{
		// Read-only accessors in these wrappers pass true here. The mutating methods pass false.
		NativeHandleImpl.RuntimeChecks(this, true);

		global::LcGrAccountDesc* pThis = GetNativePtr();

		// The String constructor copies the native characters, so the managed result does not
		// depend on the native buffer once it is built.
		String result = new String(LcGrAccountDesc_Name(pThis));

		// Called after the native call so the wrapper, and the pointer it holds, stay alive for
		// the whole call.
		GC.KeepAlive(this);

		return result;
	}
	public System.String Name
	{
		get 
		{
			return GetName();
		}
	}

	private unsafe String GetId()
	{
		NativeHandleImpl.RuntimeChecks(this, true);

		global::LcGrAccountDesc* pThis = GetNativePtr();

		String result = new String(LcGrAccountDesc_Id(pThis));

		GC.KeepAlive(this);

		return result;
	}
	public System.String Id
	{
		get 
		{
			return GetId();
		}
	}

	private unsafe String GetUserType()
	{
		NativeHandleImpl.RuntimeChecks(this, true);

		global::LcGrAccountDesc* pThis = GetNativePtr();

		String result = new String(LcGrAccountDesc_UserType(pThis));

		GC.KeepAlive(this);

		return result;
	}
	public System.String UserType
	{
		get 
		{
			return GetUserType();
		}
	}

	public System.Guid Guid
	{
		get 
		{
			return GetGuid();
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe Boolean ValueEquals(LcGrAccountDesc rhs)
	{
		NativeHandleImpl.RuntimeChecks(this,  true);

		global::LcGrAccountDesc* pThis = GetNativePtr();

		// The argument checks come after the checks on this and before any pointer is taken from
		// rhs. A null rhs raises ArgumentNullException and a disposed rhs raises
		// ArgumentException.
		if (null==rhs)
			throw new ArgumentNullException("rhs", "Argument 'rhs' is null");

		if (rhs != null && rhs.IsDisposed)
			throw new ArgumentException("Argument 'rhs' has been Disposed", "rhs");

		Boolean result;

		global::LcGrAccountDesc* pRhs = (global::LcGrAccountDesc*)NativeHandleImpl.GetHandle(rhs);

		// The comparison itself is done natively on the two raw pointers. This wrapper only
		// validates the arguments and passes the result back.
		result = LcGrAccountDesc_ValueEquals(pThis, pRhs);

		GC.KeepAlive(rhs);
		GC.KeepAlive(this);

		return result;
	}

}

} // namespace Autodesk.Pelvotor.Api.Interop
