/*
 * Wraps one entry of the selection inspector collection. Beyond the shared creation path, it
 * overrides InternalWR to expose its native object as a weak-reference target. It also reports
 * whether the entry is a child item and converts the entry into an Api.ModelItem. Both getters
 * check the wrapper, call native code with its pointer and keep it alive until the call returns.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcRmSelectionInspectorItem : NativeHandle
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void* InternalWR()
		{
			unsafe {
				// The item pointer is cast to LcUWeakReferenceTarget* before the native call, and
				// the result is returned untyped to match the overridden signature.
				var temp = global::Module1.all(((global::LcUWeakReferenceTarget*)GetNativePtr()));
				System.GC.KeepAlive(this);
				return (void*)temp;
			} }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcRmSelectionInspectorItem(ref Internal.ApiImplementation.NativeHandleInit init)
		  : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
			var ret = new LcRmSelectionInspectorItem(ref reserved);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		public override bool IsReadOnly { get {return false;}}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new unsafe static LcRmSelectionInspectorItem InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent) {
			var native = (global::LcRmSelectionInspectorItem*)handleIn.ToPointer(); if (null == native) return null;
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((
				void*)native, ownership, parent);
			return (LcRmSelectionInspectorItem)InternalFactory(ref init);
		}

		internal unsafe  global::LcRmSelectionInspectorItem* GetNativePtr() {
			return (global::LcRmSelectionInspectorItem*)((System.IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
		}

		/// <summary>
		/// Determines whether the specified item is child item.
		/// </summary>
		/// <returns><see langword="true"/> if the specified item is child item; otherwise, <see langword="false"/> otherwise.</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool GetIsChildItem()
		{
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			bool temp;
			// The native result is returned as is, and the method's return is marshalled as a
			// single-byte boolean.
			unsafe { temp = global::Module1.anp(GetNativePtr());
			};
			System.GC.KeepAlive(this);
			return temp;
		}

		/// <summary>
		/// Returns the item.
		/// </summary>
		public Api.ModelItem GetItem() {
			Api.ModelItem temp;
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			// Two native calls are chained: ano takes the item pointer, and alx turns its result
			// into the pointer handed to InternalCustomCreator, with this item as parent.
			unsafe { temp = Api.ModelItem.InternalCustomCreator((System.IntPtr)global::Module1.alx(global::Module1.ano(GetNativePtr())), this);
			};
			System.GC.KeepAlive(this);
			return temp; }
	}
}
