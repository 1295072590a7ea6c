/*
 * Wraps a native utilities handle. Besides the shared creation plumbing, it exposes one static
 * query that reports the current selection resolution as an LcRmUtilsResolutionsType value.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcRmUtils : NativeHandle
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcRmUtils(ref Internal.ApiImplementation.NativeHandleInit init)
		  : base(ref init)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new static Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
			var ret = new LcRmUtils(ref reserved);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		public override bool IsReadOnly { get {return false;}}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new unsafe static LcRmUtils InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent) {
			// A null pointer gives a null wrapper instead of an exception.
			var native = (global::LcRmUtils*)handleIn.ToPointer(); if (null == native) return null;
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((
				void*)native, ownership, parent);
			return (LcRmUtils)InternalFactory(ref init);
		}

		internal unsafe  global::LcRmUtils* GetNativePtr() {
			return (global::LcRmUtils*)((System.IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
		}

		/// <summary>
		/// Returns current selection resolution.
		/// </summary>
		public static LcRmUtilsResolutionsType GetSelectionResolution()
		{
			ulong temp;
			// The native value is widened to ulong and then cast to the enum. The cast does not
			// check that the number matches a named member, so an unknown native value comes back
			// as an unnamed enum value.
			unsafe { temp = (ulong)global::Module1.aok();
			};
			return (LcRmUtilsResolutionsType)temp; }
	}
}
