/*
 * Wraps a native comments set reached through a static instance accessor. Static Initialise,
 * Terminate and IsInitialised drive native setup, and GetInstance wraps the native instance.
 * SetNotify passes the native pointer of a LcRmSelectionSetsFoundCommentNotify object to native
 * code. CommentOwnerName is read through the GetCommentOwnerName out-parameter method.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcRmSelectionSetsCommentsSet : NativeHandle
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcRmSelectionSetsCommentsSet(ref Internal.ApiImplementation.NativeHandleInit init)
		  : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
			var ret = new LcRmSelectionSetsCommentsSet(ref reserved);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		public override bool IsReadOnly { get {return false;}}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new unsafe static LcRmSelectionSetsCommentsSet InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent) {
			var native = (global::LcRmSelectionSetsCommentsSet*)handleIn.ToPointer(); if (null == native) return null;
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((
				void*)native, ownership, parent);
			return (LcRmSelectionSetsCommentsSet)InternalFactory(ref init);
		}

		internal unsafe  global::LcRmSelectionSetsCommentsSet* GetNativePtr() {
			return (global::LcRmSelectionSetsCommentsSet*)((System.IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
		}

		public static void Initialise() {
			unsafe { global::Module1.aob();
			};
		}

		public static void Terminate() {
			unsafe { global::Module1.aoa();
			};
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			bool temp;
			unsafe { temp = global::Module1.anz();
			};
			return temp;
		}

		public static LcRmSelectionSetsCommentsSet GetInstance() {
			LcRmSelectionSetsCommentsSet temp;
			// Each call makes a new wrapper marked Owned with no parent; a null native pointer
			// yields null.
			unsafe { temp = InternalCreator((System.IntPtr)global::Module1.any(), Internal.ApiImplementation.NativeHandleOwnership.Owned, null);
			};
			return temp; }

		/// <summary>
		/// Registers an implementation of LcRmSelectionSetsFoundCommentNotify.
		/// </summary>
		/// <exception cref="System.ArgumentException">An invalid argument was supplied</exception>
		public void SetNotify(Api.Interop.LcRmSelectionSetsFoundCommentNotify notify) {
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			unsafe {
				global::LcRmSelectionSetsCommentsSet* pThis = GetNativePtr();
				// This stays null when notify is null, so a null pointer is what native code
				// receives in that case.
				global::LcRmSelectionSetsFoundCommentNotify* psNotify = null;
				// A disposed notify is rejected before any native call, so native code is never
				// handed a disposed object's handle.
				if (null != notify && notify.IsDisposed) {
					throw new System.ArgumentException(@"Argument 'notify' has been Disposed", "notify");
				}
				if (notify != null)
					psNotify = (global::LcRmSelectionSetsFoundCommentNotify*)((System.IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(notify)).ToPointer();
				global::Module1.anx(pThis, psNotify);
				// notify must stay reachable until native code has taken its pointer; KeepAlive on
				// a null reference does nothing.
				System.GC.KeepAlive(notify);
				System.GC.KeepAlive(this);
				System.GC.KeepAlive(this);
			}
		}

		public string CommentOwnerName
		{
			get {
				string val;
				// The getter makes no null check of its own and returns whatever
				// GetCommentOwnerName writes to the out parameter.
				GetCommentOwnerName(out val);
				return val;
			}
		}
	}
}
