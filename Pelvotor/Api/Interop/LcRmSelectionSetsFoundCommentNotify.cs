/*
 * Managed wrapper for a native comment-notification object, the type accepted by SetNotify on
 * LcRmSelectionSetsCommentsSet, which reads its handle to get the pointer it passes on. It carries
 * the shared constructor, InternalFactory and GetNativePtr.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcRmSelectionSetsFoundCommentNotify : NativeHandle
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcRmSelectionSetsFoundCommentNotify(ref Internal.ApiImplementation.NativeHandleInit init)
		  : base(ref init)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new static Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
			// Ownership is claimed on every wrapper made here, right after construction.
			var ret = new LcRmSelectionSetsFoundCommentNotify(ref reserved);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		public override bool IsReadOnly { get {return false;}}
		internal unsafe  global::LcRmSelectionSetsFoundCommentNotify* GetNativePtr() {
			return (global::LcRmSelectionSetsFoundCommentNotify*)((System.IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
		}
	}
}
