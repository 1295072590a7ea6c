/*
 * Wraps a native selection inspector. Static Initialise, Terminate and IsInitialised drive native
 * setup and teardown, while an instance builds, reads and clears a collection of items. A caller
 * fills the collection with MakeSelectionInspectorCollection, reads entries by index with
 * GetSelectionInspectorItem and empties it with ClearSelectionInspectorCollection. Each instance
 * call runs RuntimeChecks, calls native code with the raw pointer, then keeps the wrapper alive
 * until the call returns.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcRmSelectionInspector : NativeHandle
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcRmSelectionInspector(ref Internal.ApiImplementation.NativeHandleInit init)
		  : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
			var ret = new LcRmSelectionInspector(ref reserved);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		public override bool IsReadOnly { get {return false;}}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new unsafe static LcRmSelectionInspector InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent) {
			var native = (global::LcRmSelectionInspector*)handleIn.ToPointer(); if (null == native) return null;
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((
				void*)native, ownership, parent);
			return (LcRmSelectionInspector)InternalFactory(ref init);
		}

		internal unsafe  global::LcRmSelectionInspector* GetNativePtr() {
			return (global::LcRmSelectionInspector*)((System.IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
		}

		/// <summary>
		/// Initialise and Terminate are static and touch no instance, so they can run before any
		/// wrapper exists.
		/// </summary>
		public static void Initialise() {
			unsafe { global::Module1.ann();
			};
		}

		public static void Terminate() {
			unsafe { global::Module1.anm();
			};
		}

		/// <summary>
		/// The boolean return is marshalled as a single byte for interop callers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			bool temp;
			unsafe { temp = global::Module1.anl();
			};
			return temp;
		}

		/// <summary>
		/// Returns a selection inspector item at the given index.
		/// </summary>
		public LcRmSelectionInspectorItem GetSelectionInspectorItem(int index)
		{
			// RuntimeChecks runs first, so the native pointer is read only after the wrapper
			// passes those checks.
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			unsafe {
				// The index goes to native code unchanged; no bounds check is made here.
				var temp = global::Module1.anh(GetNativePtr(), index);
				System.GC.KeepAlive(index);
				// Items are created Owned with this inspector as parent; a null native result
				// gives a null item rather than an exception.
				var ret = LcRmSelectionInspectorItem.InternalCreator((System.IntPtr)temp, Internal.ApiImplementation.NativeHandleOwnership.Owned, this);
				System.GC.KeepAlive(this);
				return ret;} }

		/// <summary>
		/// Updates the selection inspector collection to contain all item that are shown in the selection inspector.
		/// </summary>
		public void MakeSelectionInspectorCollection()
		{
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			unsafe {
				global::Module1.ang(GetNativePtr());
				System.GC.KeepAlive(this);
				System.GC.KeepAlive(this);
			} }

		/// <summary>
		/// Removes the selection inspector collection.
		/// </summary>
		public void ClearSelectionInspectorCollection()
		{
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			unsafe {
				global::Module1.anf(GetNativePtr());
				System.GC.KeepAlive(this);
				System.GC.KeepAlive(this);
			} }
	}
}
