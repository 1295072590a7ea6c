/*
 * Wraps a native saved item. Its name is read from native memory, while its type, path building
 * and GUI expansion state go through NativeMethods. It also defines the CommentImage and GuiState
 * enums, and the expansion getter and setter convert GuiState to and from the native enum. Group
 * and folder wrappers derive from this class, and LcOpGroupItem passes these wrappers' handles to
 * its native child calls.
 */
namespace PelvoTor.clr {
using System;
using System.Runtime.InteropServices;

public partial class LcOpSavedItem : NWBase {
	public LcOpSavedItem(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpSavedItem(init);
	}

	unsafe public string GetName() {
		nwiRuntimeChecks(false);
		// The second 32-bit slot (byte offset 4) is read as a pointer to an ANSI string; a zero
		// slot gives null.
		return Marshal.PtrToStringAnsi((IntPtr)(*((int *)NativePtr + 1)));
	}

	unsafe public int GetType() {
		nwiRuntimeChecks(false);
		return NativeMethods.CLR__LcOpSavedItem_GetType(NativePtr);
	}
	unsafe public void MakePath(LcOpElementItemPath path) {
		nwiRuntimeChecks(false);
		global::LcOpElementItemPath *arg2 = null;
		if (path != null) { arg2 = (global::LcOpElementItemPath *) path.Handle; }
		// A null path reaches native code as a null pointer; the overload below takes an
		// LcUInt32Vector the same way.
		NativeMethods.CLR__LcOpSavedItem_MakePath__SWIG_0(NativePtr, arg2);
		GC.KeepAlive(this);
	}

	unsafe public void MakePath(LcUInt32Vector path) {
		nwiRuntimeChecks(false);
		global::LcUInt32Vector *arg2 = null;
		if (path != null) { arg2 = (global::LcUInt32Vector *) path.Handle; }
		NativeMethods.CLR__LcOpSavedItem_MakePath__SWIG_1(NativePtr, arg2);
		GC.KeepAlive(this);
	}

	unsafe public GuiState GetGuiExpanded() {
		nwiRuntimeChecks(false);
		return (GuiState) NativeMethods.CLR__LcOpSavedItem_GetGuiExpanded(NativePtr);
	}
	unsafe public void SetGuiExpanded(GuiState set) {
		nwiRuntimeChecks(false);
		// The managed GuiState is cast to the native enum by value, so both enums need the same
		// numbers.
		NativeMethods.CLR__LcOpSavedItem_SetGuiExpanded(NativePtr, (global::LcOpSavedItem.GuiState) set);
		GC.KeepAlive(this);
	}

	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpSavedItem"; }

	new protected unsafe global::LcOpSavedItem *nwiXPtr() {
		return (global::LcOpSavedItem *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpSavedItem *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	private void DtorComplete() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpSavedItem should be supressed for eDOES_NOT_OWN"); }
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

	public enum CommentImage : int {
		eIMAGE_PERSPECTIVE = 0,
		eIMAGE_ORTHOGRAPHIC = eIMAGE_PERSPECTIVE + 1,
		eIMAGE_ANIMATION = eIMAGE_ORTHOGRAPHIC + 1,
		eIMAGE_CUT = eIMAGE_ANIMATION + 1,
		eIMAGE_FOLDER = eIMAGE_CUT + 1,
		eIMAGE_TAG = eIMAGE_FOLDER + 1,
		eIMAGE_SELECTION_SET = eIMAGE_TAG + 1,
		eIMAGE_SEARCH_SET = eIMAGE_SELECTION_SET + 1,
		/// <summary>
		/// Images are numbered 0 to 7 in order, so eNUM_IMAGES is 8, the count of images declared
		/// before it.
		/// </summary>
		eNUM_IMAGES = eIMAGE_SEARCH_SET + 1,
	}

	public enum GuiState : int {
		/// <summary>
		/// The bitmask 805306368 is the sum of eFLAG_GUI_EXPANDED 268435456 and eFLAG_GUI_COLLAPSED
		/// 536870912, so it covers both flags; zero means neither is set.
		/// </summary>
		eFLAG_GUI_BITMASK = 805306368,
		eFLAG_GUI_EXPAND_NOT_SET = 0,
		eFLAG_GUI_COLLAPSED = 536870912,
		eFLAG_GUI_EXPANDED = 268435456,
	}

}

}
