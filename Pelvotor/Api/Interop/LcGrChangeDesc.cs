/*
 * Wraps a native change descriptor and exposes its data type, change type, string id, serial
 * number and several Guid ids, plus a native value comparison. Instances come from InternalCreator
 * through InternalFactory. Each accessor runs NativeHandleImpl.RuntimeChecks with the read-only
 * flag, fetches the raw pointer with GetNativePtr, and calls the matching native function. The
 * native enums are converted to managed enums by plain numeric casts. GC.KeepAlive after each call
 * holds the wrapper reachable while its pointer is in use.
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



public partial class LcGrChangeDesc : Autodesk.Pelvotor.Api.NativeHandle
{
	#region Internal

	// Stop anyone from creating one of these to cast on to the pointer
	[EditorBrowsable(EditorBrowsableState.Never)]
	[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	protected LcGrChangeDesc(ref NativeHandleInit init) : base(ref init)
	{
	}

	[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
	{
		LcGrChangeDesc result = new LcGrChangeDesc(ref reserved);
		// GetOwnership is applied to every wrapper before the factory returns it.
		NativeHandleImpl.GetOwnership(result);
		return result;
	}

	public override System.Boolean IsReadOnly
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return false;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public static unsafe LcGrChangeDesc
			InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
	{
		// A zero handle produces null instead of a wrapper around a null pointer.
		global::LcGrChangeDesc* ptr = (global::LcGrChangeDesc*)handleIn.ToPointer();
		if (ptr == null)
			return null;

		NativeHandleInit init = new NativeHandleInit(ptr, ownership, parent);
		return (LcGrChangeDesc)InternalFactory(ref init);
	}

	internal unsafe global::LcGrChangeDesc* GetNativePtr()
	{
		global::LcGrChangeDesc* result = (global::LcGrChangeDesc*)NativeHandleImpl.GetHandle(this);
		GC.KeepAlive(this);
		return result;
	}
	#endregion // Internal

	private unsafe LcGrChangeDescDataType GetDataType()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		global::LcGrChangeDesc* pThis = GetNativePtr();
		// The native enum value is read here and converted below.
		global::LcGrChangeDesc.DataType result = LcGrChangeDesc_DataType(pThis);

		GC.KeepAlive(this);

		// This is a numeric cast with no check. For example, a native DataType of 2 becomes
		// LcGrChangeDescDataType value 2, so the two enums must keep matching values.
		return ((LcGrChangeDescDataType)result);
	}
	public LcGrChangeDescDataType DataType
	{
		get 
		{
			return GetDataType();
		}
	}

	private unsafe LcGrChangeDescChangeType GetChangeType()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		global::LcGrChangeDesc* pThis = GetNativePtr();
		global::LcGrChangeDesc.ChangeType result = LcGrChangeDesc_ChangeType(pThis);

		GC.KeepAlive(this);

		// The same unchecked numeric mapping applies here, from the native ChangeType to
		// LcGrChangeDescChangeType.
		return ((LcGrChangeDescChangeType)result);
	}
	public LcGrChangeDescChangeType ChangeType
	{
		get 
		{
			return GetChangeType();
		}
	}

	public System.Guid GuidId
	{
		get 
		{
			return GetGuidId();
		}
	}

	private unsafe String GetStringId()
	{
		NativeHandleImpl.RuntimeChecks(this, true);

		global::LcGrChangeDesc* pThis = GetNativePtr();

		// The native characters are copied into a managed string, so the result is independent of
		// the native buffer.
		String result = new String(LcGrChangeDesc_StringId(pThis));

		GC.KeepAlive(this);

		return result;
	}
	public System.String StringId
	{
		get 
		{
			return GetStringId();
		}
	}

	public System.Guid ParentId
	{
		get 
		{
			return GetParentId();
		}
	}

	public System.Guid ProjectId
	{
		get 
		{
			return GetProjectId();
		}
	}

	private unsafe System.Int32 GetSerialNumber()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		global::LcGrChangeDesc* pThis = GetNativePtr();
		// The Int32 serial number is returned exactly as native code supplies it.
		Int32 result = LcGrChangeDesc_SerialNumber(pThis);

		GC.KeepAlive(this);

		return result;
	}
	public int SerialNumber
	{
		get 
		{
			return GetSerialNumber();
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe Boolean ValueEquals(LcGrChangeDesc rhs)
	{
		NativeHandleImpl.RuntimeChecks(this,  true);

		global::LcGrChangeDesc* pThis = GetNativePtr();

		// The checks on this run first, then null and disposed checks on rhs, and only then is its
		// pointer taken for the native comparison.
		if (null==rhs)
			throw new ArgumentNullException("rhs", "Argument 'rhs' is null");

		if (rhs != null && rhs.IsDisposed)
			throw new ArgumentException("Argument 'rhs' has been Disposed", "rhs");

		Boolean result;

		global::LcGrChangeDesc* pRhs = (global::LcGrChangeDesc*)NativeHandleImpl.GetHandle(rhs);

		result = LcGrChangeDesc_ValueEquals(pThis, pRhs);

		GC.KeepAlive(rhs);
		GC.KeepAlive(this);

		return result;
	}

}

} // namespace Autodesk.Pelvotor.Api.Interop
