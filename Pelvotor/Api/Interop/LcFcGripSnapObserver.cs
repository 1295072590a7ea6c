namespace Autodesk.Pelvotor.Api.Interop
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	using Autodesk.Pelvotor.Internal.ApiImplementation;

	/// <summary>
	/// Observer of grip snapping, handed to LcFcGripSnapManager.SetObserver; like
	/// LcFcGroundToolObserver it has no native methods of its own.
	/// </summary>
	public class LcFcGripSnapObserver : NativeHandle
	{
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcFcGripSnapObserver(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// The new wrapper goes through NativeHandleImpl.GetOwnership before it is returned, so
			// no caller sees it first.
			var h = new LcFcGripSnapObserver(ref reserved);
			NativeHandleImpl.GetOwnership(h);
			return h;
		}

		public override bool IsReadOnly
		{
			// Marshalled as a one-byte bool for native callers.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		internal unsafe global::LcFcGripSnapObserver* GetNativePtr()
		{
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			// Keeps the wrapper reachable only until the handle is read. Callers must keep the
			// wrapper alive for as long as they use the returned pointer.
			GC.KeepAlive(this);
			return (global::LcFcGripSnapObserver*)handle.ToPointer();
		}
	}
}
