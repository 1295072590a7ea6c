/*
 * Wraps a native object-manipulation handle in a managed NativeHandle subclass and adds static
 * accessors that reach native state directly. An instance comes from InternalCreator, which packs
 * a raw pointer, an ownership mode and a parent into a NativeHandleInit. InternalFactory then runs
 * the protected constructor and claims ownership through NativeHandleImpl, and GetNativePtr reads
 * the pointer back. The static accessors use none of that. Each calls a Module1 function and
 * either passes a number straight through or wraps a returned pointer in a new Transform3D or
 * Color wrapper.
 */
using System;
namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// Wrapper for native object manipulation; its operations are static and need no instance.
	/// </summary>
	public partial class LcRmObjectManipulation : NativeHandle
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
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		/// <summary>
		/// Every wrapper in this set reports itself writable.
		/// </summary>
		public override bool IsReadOnly { get {return false;}}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new unsafe static LcRmObjectManipulation InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent) {
			// A null native pointer yields null rather than a wrapper, so callers must check the
			// result.
			var native = (global::LcRmObjectManipulation*)handleIn.ToPointer(); if (null == native) return null;
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((
				void*)native, ownership, parent);
			return (LcRmObjectManipulation)InternalFactory(ref init);
		}

		internal unsafe  global::LcRmObjectManipulation* GetNativePtr() {
			return (global::LcRmObjectManipulation*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
		}

		/// <summary>
		/// Returns the active transform.
		/// </summary>
		public static Api.Transform3D GetCurrentTransform() {
			Api.Transform3D currentTransform;
			// The transform wrapper is created Owned with no parent, while GetCurrentDiffuse
			// passes the weak ownership mode for its Color.
			unsafe { currentTransform = Api.Transform3D.InternalCreator((System.IntPtr)global::Module1.aox(), Internal.ApiImplementation.NativeHandleOwnership.Owned, null);
			};
			return currentTransform; }

		/// <summary>
		/// Get the transparency of the most-recently-clicked material
		/// </summary>
		public static double GetCurrentTransparency()
		{
			return Module1.wr();
		}

		/// <summary>
		/// Set the transparency of the most-recently-clicked material
		/// </summary>
		public static void SetCurrentTransparency(double transparency)
		{
			// The value is forwarded as given; no range is enforced on the managed side.
			Module1.wq(transparency);
		}

		/// <summary>
		/// Get the diffuse colour of the most-recently-clicked material
		/// </summary>
		public unsafe static Color GetCurrentDiffuse()
		{
			return Color.InternalCreator((IntPtr)Module1.wp(), Internal.ApiImplementation.NativeHandleOwnership.HandleOwnershipWeak, null);
		}
	}
}
