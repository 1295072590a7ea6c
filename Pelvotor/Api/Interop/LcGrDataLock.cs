/*
 * Wraps a native data lock handle and answers whether another lock wrapper refers to the same
 * lock, using a native comparison. Instances come from InternalCreator through InternalFactory,
 * and GetNativePtr supplies the raw pointer used by IsSameLock. GC.KeepAlive after the native call
 * keeps both wrappers reachable while their pointers are in use.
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



public partial class LcGrDataLock : Autodesk.Pelvotor.Api.NativeHandle
{
	#region Internal

	// Stop anyone from creating one of these to cast on to the pointer
	[EditorBrowsable(EditorBrowsableState.Never)]
	[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	protected LcGrDataLock(ref NativeHandleInit init) : base(ref init)
	{
	}

	[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
	{
		LcGrDataLock result = new LcGrDataLock(ref reserved);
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
	public static unsafe LcGrDataLock
			InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
	{
		// A zero handle returns null and creates no wrapper.
		global::LcGrDataLock* ptr = (global::LcGrDataLock*)handleIn.ToPointer();
		if (ptr == null)
			return null;

		NativeHandleInit init = new NativeHandleInit(ptr, ownership, parent);
		return (LcGrDataLock)InternalFactory(ref init);
	}

	internal unsafe global::LcGrDataLock* GetNativePtr()
	{
		global::LcGrDataLock* result = (global::LcGrDataLock*)NativeHandleImpl.GetHandle(this);
		GC.KeepAlive(this);
		return result;
	}
	#endregion // Internal

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe System.Boolean IsSameLock(LcGrDataLock @lock)
	{
		NativeHandleImpl.RuntimeChecks(this, true);

		global::LcGrDataLock* pThis = GetNativePtr();

		// The lock argument is optional. A disposed wrapper is rejected with ArgumentException,
		// but null is accepted.
		if (@lock != null && @lock.IsDisposed)
			throw new ArgumentException("Argument 'lock' has been Disposed", "lock");

		// The pointer stays null when the lock argument is null. That null is what reaches the
		// native comparison.
		global::LcGrDataLock* pLock = null;

		if (@lock!=null)
			pLock = (global::LcGrDataLock*)NativeHandleImpl.GetHandle(@lock);

		// The native function decides the result for both a real pointer and a null one. The
		// Boolean it gives is returned unchanged.
		Boolean result = LcGrDataLock_IsSameLock(pThis, pLock);
		GC.KeepAlive(@lock);
		GC.KeepAlive(this);

		return result;
	}

}

} // namespace Autodesk.Pelvotor.Api.Interop
