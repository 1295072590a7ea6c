/*
 * Wraps a native aggregate definition. It can be copied from another definition, compared, locked
 * and queried for its name, its sub-model count, per-sub-model units and ids, and its world units.
 * It also reports whether world up, front and north are present. Instances come from
 * InternalCreator through InternalFactory. Every method calls NativeHandleImpl.RuntimeChecks
 * before GetNativePtr: queries pass true, while AssignFrom, Lock and SetWorldUnits pass false.
 * After each native call, GC.KeepAlive holds the wrapper, and any wrapper argument, until that
 * call has finished.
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



public partial class LcGrAggregateDef : Autodesk.Pelvotor.Api.NativeHandle
{
	#region Internal

	// Stop anyone from creating one of these to cast on to the pointer
	[EditorBrowsable(EditorBrowsableState.Never)]
	[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	protected LcGrAggregateDef(ref NativeHandleInit init) : base(ref init)
	{
	}

	[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
	{
		LcGrAggregateDef result = new LcGrAggregateDef(ref reserved);
		// Each wrapper built here, including those from InternalCreator, goes through GetOwnership
		// before it is handed out.
		NativeHandleImpl.GetOwnership(result);
		return result;
	}

	public override System.Boolean IsReadOnly
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			// Every instance reports itself writable, so the property gives no information about
			// IsLocked.
			return false;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public static unsafe LcGrAggregateDef
			InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
	{
		// A zero handle yields null and no wrapper is constructed.
		global::LcGrAggregateDef* ptr = (global::LcGrAggregateDef*)handleIn.ToPointer();
		if (ptr == null)
			return null;

		NativeHandleInit init = new NativeHandleInit(ptr, ownership, parent);
		return (LcGrAggregateDef)InternalFactory(ref init);
	}

	internal unsafe global::LcGrAggregateDef* GetNativePtr()
	{
		global::LcGrAggregateDef* result = (global::LcGrAggregateDef*)NativeHandleImpl.GetHandle(this);
		GC.KeepAlive(this);
		return result;
	}
	#endregion // Internal

	public unsafe void AssignFrom(LcGrAggregateDef rhs)
	{
		// This method passes false, like the other mutators here, so the checks on this run in
		// their mutating form before rhs is examined.
		NativeHandleImpl.RuntimeChecks(this, false);

		global::LcGrAggregateDef* pThis = GetNativePtr();

		// A null rhs throws ArgumentNullException and a disposed rhs throws ArgumentException.
		// Both checks happen before the native copy, so no partial assignment is attempted.
		if (null==rhs)
			throw new ArgumentNullException("rhs", "Argument 'rhs' is null");

		if (rhs != null && rhs.IsDisposed)
			throw new ArgumentException("Argument 'rhs' has been Disposed", "rhs");

		global::LcGrAggregateDef* pRhs = (global::LcGrAggregateDef*)NativeHandleImpl.GetHandle(rhs);

		// The copy happens natively between the two raw pointers. rhs is kept alive below until it
		// completes.
		LcGrAggregateDef_AssignFrom(pThis, pRhs);

		GC.KeepAlive(rhs);
		GC.KeepAlive(this);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe Boolean ValueEquals(LcGrAggregateDef rhs)
	{
		NativeHandleImpl.RuntimeChecks(this,  true);

		global::LcGrAggregateDef* pThis = GetNativePtr();

		if (null==rhs)
			throw new ArgumentNullException("rhs", "Argument 'rhs' is null");

		if (rhs != null && rhs.IsDisposed)
			throw new ArgumentException("Argument 'rhs' has been Disposed", "rhs");

		Boolean result;

		global::LcGrAggregateDef* pRhs = (global::LcGrAggregateDef*)NativeHandleImpl.GetHandle(rhs);

		result = LcGrAggregateDef_ValueEquals(pThis, pRhs);

		GC.KeepAlive(rhs);
		GC.KeepAlive(this);

		return result;
	}

	public unsafe void Lock()
	{
		NativeHandleImpl.RuntimeChecks(this, false);

		global::LcGrAggregateDef* pThis = GetNativePtr();

		// Locking is delegated entirely to native code. IsLocked reads the resulting state back
		// through a separate native call.
		LcGrAggregateDef_Lock(pThis);

		GC.KeepAlive(this);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	private unsafe Boolean GetIsLocked()
	{
		NativeHandleImpl.RuntimeChecks(this, true);

		global::LcGrAggregateDef* pThis = GetNativePtr();

		// A query, so RuntimeChecks above uses the read-only flag.
		Boolean result = LcGrAggregateDef_GetIsLocked(pThis);

		GC.KeepAlive(this);

		return result;
	}
	public System.Boolean IsLocked
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return GetIsLocked();
		}
	}

	public LcGrUriDesc Ids
	{
		get 
		{
			return GetIds();
		}
	}

	private unsafe String GetName()
	{
		NativeHandleImpl.RuntimeChecks(this, true);

		global::LcGrAggregateDef* pThis = GetNativePtr();

		String result = new String(LcGrAggregateDef_GetName(pThis));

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

	public unsafe Int32 GetNumSubModels()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		global::LcGrAggregateDef* pThis = GetNativePtr();
		// The count is returned as the native function gives it, with no adjustment in managed
		// code.
		Int32 result = LcGrAggregateDef_GetNumSubModels(pThis);

		GC.KeepAlive(this);

		return result;
	}

	public unsafe Api.Units GetSubModelHintUnits(System.Int32 idx)
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		global::LcGrAggregateDef* pThis = GetNativePtr();
		// This wrapper does no range check on idx. The index goes straight to the native call.
		global::LcOaUnit.Linear result = LcGrAggregateDef_GetSubModelHintUnits(pThis, idx);

		GC.KeepAlive(idx);
		GC.KeepAlive(this);

		// This is a plain numeric enum cast with no validation. For example, a native value of 3
		// becomes Api.Units value 3, even if no name is defined for it.
		return ((Api.Units)result);
	}

	public unsafe Api.Units GetWorldUnits()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		global::LcGrAggregateDef* pThis = GetNativePtr();
		global::LcOaUnit.Linear result = LcGrAggregateDef_GetWorldUnits(pThis);

		GC.KeepAlive(this);

		return ((Api.Units)result);
	}

	public unsafe void SetWorldUnits(Api.Units world_units)
	{
		NativeHandleImpl.RuntimeChecks(this, false);
		global::LcGrAggregateDef* pThis = GetNativePtr();
		// The managed Api.Units value is cast numerically to the native unit enum, the reverse of
		// GetWorldUnits, so the two enums must share values.
		LcGrAggregateDef_SetWorldUnits(pThis, (global::LcOaUnit.Linear)world_units);

		GC.KeepAlive(world_units);
		GC.KeepAlive(this);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe Boolean HasWorldUnits()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		global::LcGrAggregateDef* pThis = GetNativePtr();
		Boolean result = LcGrAggregateDef_HasWorldUnits(pThis);

		GC.KeepAlive(this);

		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe Boolean HasWorldUp()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		global::LcGrAggregateDef* pThis = GetNativePtr();
		Boolean result = LcGrAggregateDef_HasWorldUp(pThis);

		GC.KeepAlive(this);

		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe Boolean HasWorldFront()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		global::LcGrAggregateDef* pThis = GetNativePtr();
		Boolean result = LcGrAggregateDef_HasWorldFront(pThis);

		GC.KeepAlive(this);

		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe Boolean HasWorldNorth()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		global::LcGrAggregateDef* pThis = GetNativePtr();
		Boolean result = LcGrAggregateDef_HasWorldNorth(pThis);

		GC.KeepAlive(this);

		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe System.Boolean GetIdsForSubModel(System.Int32 idx, 
			LcGrUriDesc ids)
	{
		NativeHandleImpl.RuntimeChecks(this, true);

		global::LcGrAggregateDef* pThis = GetNativePtr();

		// ids is optional. A disposed wrapper is rejected, but null is allowed.
		if (ids != null && ids.IsDisposed)
			throw new ArgumentException("Argument 'ids' has been Disposed", "ids");

		global::LcGrUriDesc* pIds = null;

		// When ids is null, a null native pointer is passed through. The native function receives
		// it as is, and its Boolean result is returned unchanged.
		if (ids!=null)
			pIds = (global::LcGrUriDesc*)NativeHandleImpl.GetHandle(ids);

		Boolean result = LcGrAggregateDef_GetIdsForSubModel(pThis, idx, pIds);
		GC.KeepAlive(idx);
		GC.KeepAlive(ids);
		GC.KeepAlive(this);

		return result;
	}

}

} // namespace Autodesk.Pelvotor.Api.Interop
