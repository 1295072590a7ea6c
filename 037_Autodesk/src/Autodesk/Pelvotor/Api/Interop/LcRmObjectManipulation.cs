namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// Wrapper for native object manipulation; its only operation is static and needs no instance.
	/// </summary>
	public class LcRmObjectManipulation : NativeHandle
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcRmObjectManipulation(ref Internal.ApiImplementation.NativeHandleInit init)
		  : base(ref init)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new static Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
			var ret = new LcRmObjectManipulation(ref reserved);
			// Ownership goes to the wrapper here, matching the Owned flag passed by the creators.
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		public override bool IsReadOnly { get {return false;}}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new unsafe static LcRmObjectManipulation InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent) {
			// Null native pointers map to null, so wrappers never hold an empty handle.
			var native = (global::LcRmObjectManipulation*)handleIn.ToPointer(); if (null == native) return null;
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((
				void*)native, ownership, parent);
			return (LcRmObjectManipulation)InternalFactory(ref init);
		}

		internal unsafe  global::LcRmObjectManipulation* GetNativePtr() {
			return (global::LcRmObjectManipulation*)((System.IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
		}

		/// <summary>
		/// Returns the active transform.
		/// </summary>
		public static Api.Transform3D GetCurrentTransform() {
			// Static and parentless: the transform is wrapped as owned with a null parent, so its
			// lifetime is independent of any LcRmObjectManipulation instance.
			Api.Transform3D temp;
			unsafe { temp = Api.Transform3D.InternalCreator((System.IntPtr)global::Module1.aox(), Internal.ApiImplementation.NativeHandleOwnership.Owned, null);
			};
			return temp; }
	}
}
