/*
 * Wraps a native group of saved items and manages its children. The child count is read straight
 * from native memory, while find, add, insert, delete, replace and type counting go through
 * NativeMethods with each child's handle. Every call that changes the group keeps this wrapper
 * alive with GC.KeepAlive until the native call returns. AddChild also runs an ownership check
 * before the call and a release after it.
 */
namespace PelvoTor.clr {
using System;

public partial class LcOpGroupItem : LcOpSavedItem {
	public LcOpGroupItem(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpGroupItem(init);
	}

	unsafe public int GetNumChildren() {
		nwiRuntimeChecks(false);
		// Reads two 32-bit values at byte offsets 28 and 32 and shifts their difference right by
		// 2, counting 4-byte entries: values 0x1000 and 0x1010 give 16 >> 2 = 4.
		byte* pChildren = (byte *) NativePtr + 28;
		return (int) (*(int *)(pChildren + 4) - *(int *)pChildren) >> 2;
	}
	unsafe public int FindChild(LcOpSavedItem child) {
		nwiRuntimeChecks(false);
		global::LcOpSavedItem *arg2 = null;
		// A null child is passed to the native lookup as a null pointer.
		if (child != null) { arg2 = (global::LcOpSavedItem *) child.Handle; }
		return NativeMethods.CLR__LcOpGroupItem_FindChild(NativePtr, arg2);
	}
	unsafe public void AddChild(LcOpSavedItem child) {
		nwiRuntimeChecks(false);
		// The ownership check runs before the native add and the release after it, so if the
		// native call throws, the release is never reached.
		nwiInternalSwigCheckOwn(child);
		global::LcOpSavedItem *arg2 = null;
		if (child != null) { arg2 = (global::LcOpSavedItem *) child.Handle; }
		NativeMethods.CLR__LcOpGroupItem_AddChild(NativePtr, arg2);
		nwiInternalSwigRelease(child);
		GC.KeepAlive(this);
	}

	unsafe public void InsertChild(int pos, LcOpSavedItem child) {
		nwiRuntimeChecks(false);
		global::LcOpSavedItem *arg3 = null;
		if (child != null) { arg3 = (global::LcOpSavedItem *) child.Handle; }
		// pos is passed to native code as given, and a null child becomes a null pointer.
		NativeMethods.CLR__LcOpGroupItem_InsertChild(NativePtr, pos, arg3);
		GC.KeepAlive(this);
	}

	unsafe public void DeleteChild(int pos) {
		nwiRuntimeChecks(false);
		NativeMethods.CLR__LcOpGroupItem_DeleteChild(NativePtr, pos);
		GC.KeepAlive(this);
	}

	unsafe public void ReplaceChild(LcOpSavedItem original, LcOpSavedItem child) {
		nwiRuntimeChecks(false);
		global::LcOpSavedItem *arg2 = null, arg3 = null;
		if (original != null) { arg2 = (global::LcOpSavedItem *) original.Handle; }
		if (child != null) { arg3 = (global::LcOpSavedItem *) child.Handle; }
		// Replaces by matching the original item; the overload below replaces by position instead.
		NativeMethods.CLR__LcOpGroupItem_ReplaceChild__SWIG_0(NativePtr, arg2, arg3);
		GC.KeepAlive(this);
	}

	unsafe public void ReplaceChild(int pos, LcOpSavedItem child) {
		nwiRuntimeChecks(false);
		global::LcOpSavedItem *arg3 = null;
		if (child != null) { arg3 = (global::LcOpSavedItem *) child.Handle; }
		NativeMethods.CLR__LcOpGroupItem_ReplaceChild__SWIG_1(NativePtr, pos, arg3);
		GC.KeepAlive(this);
	}

	unsafe public uint GetCountOfType(int type, bool recurse) {
		nwiRuntimeChecks(false);
		// The recurse flag crosses to native code as the byte 1 or 0.
		return NativeMethods.CLR__LcOpGroupItem_GetCountOfType(NativePtr, type, recurse ? (byte)1 : (byte)0);
	}
	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpGroupItem"; }

	new protected unsafe global::LcOpGroupItem *nwiXPtr() {
		return (global::LcOpGroupItem *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpGroupItem *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	private void DtorComplete() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpGroupItem should be supressed for eDOES_NOT_OWN"); }
		wrapper_cleanup(true);
	}

	override protected void Dispose(bool set) {
		if (set) {
			try {
				DtorDeleting();
			} finally {
				base.Dispose(true);
			}
		} else {
			try {
				DtorComplete();
			} finally {
				base.Dispose(false);
			}
		}
	}
}

}
