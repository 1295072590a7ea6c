/*
 * Managed wrapper over a native rules handle that offers only the creation plumbing shared by
 * these interop classes. InternalCreator returns null for a null pointer. Otherwise it packs
 * pointer, ownership and parent into a NativeHandleInit and passes it to InternalFactory, which
 * constructs the wrapper and then claims ownership. GetNativePtr turns the stored handle back into
 * a typed pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcRmRules : NativeHandle
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcRmRules(ref Internal.ApiImplementation.NativeHandleInit init)
		  : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
			var ret = new LcRmRules(ref reserved);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		public override bool IsReadOnly { get {return false;}}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new unsafe static LcRmRules InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent) {
			var native = (global::LcRmRules*)handleIn.ToPointer(); if (null == native) return null;
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((
				void*)native, ownership, parent);
			// The cast holds because InternalFactory always constructs an LcRmRules.
			return (LcRmRules)InternalFactory(ref init);
		}

		internal unsafe  global::LcRmRules* GetNativePtr() {
			// The handle is read from NativeHandleImpl on every call rather than cached in a
			// field.
			return (global::LcRmRules*)((System.IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
		}
	}
}
