/*
 * Wraps a native LcOpSavedItemTypes object and holds the Type enum of saved-item kinds. Besides
 * the factory plumbing and disposal, its only method is nwiCreator, which maps a native pointer to
 * the managed class named for it through FactoryDict.
 */
namespace PelvoTor.clr {
using System;
using System.Runtime.InteropServices;

public class LcOpSavedItemTypes : NWBase {
	public LcOpSavedItemTypes(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpSavedItemTypes(init);
	}

	unsafe static public LcOpSavedItemTypes nwiCreator(IntPtr ptr_in, SByte *ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
		NWBase new_obj;
		string ClassName, NamespaceClassName, NameType;

		global::LcOpSavedItemTypes *nwi = (global::LcOpSavedItemTypes *) ptr_in.ToPointer();
		if (nwi == null) {
			return null;
		}
		// eDOES_NOT_OWN and eREF keep the given manager; any other pointer type is wrapped with
		// none.
		switch (ptr_type) {
			case NWInit.EPtrType.eDOES_NOT_OWN:
				break;
			case NWInit.EPtrType.eREF:
				break;
			default:
				manager = null;
				break;
		}
		// Both names are "PelvoTor.clr." plus a suffix taken past the first two bytes of ptr_name:
		// one built through Module1.cxb with the native object, the other read as ANSI.
		NameType = new string(Module1.cxb((void *) nwi, ptr_name + 2));
		NamespaceClassName = "PelvoTor.clr.";
		NamespaceClassName += NameType;
		ClassName = "PelvoTor.clr.";
		NameType = Marshal.PtrToStringAnsi((IntPtr)ptr_name + 2);
		ClassName += NameType;
		NWInit NWInit1;
		NWInit1.m_nwi_ptr = nwi;
		NWInit1.m_nwi_ptr_type = ptr_type;
		NWInit1.m_nwi_manager = manager;
		
		// Falls back to the ANSI name only when the cxb-based lookup gives null, and returns null
		// when both do; a result of another class makes the cast throw InvalidCastException.
		new_obj = FactoryDict.Factory(NamespaceClassName, NWInit1);
		if (new_obj == null) {
			new_obj = FactoryDict.Factory(ClassName, NWInit1);
			if (new_obj == null) {
				return null;
			}
		}
		return (LcOpSavedItemTypes) new_obj;
	}

	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpSavedItemTypes"; }

	new protected unsafe global::LcOpSavedItemTypes *nwiXPtr() {
		return (global::LcOpSavedItemTypes *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpSavedItemTypes *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	private void DtorComplete() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpSavedItemTypes should be supressed for eDOES_NOT_OWN"); }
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

	public enum Type : int {
		/// <summary>
		/// The first six kinds run from 0 to 5; the animation kinds start at 32, and the values 42
		/// to 47 are not assigned.
		/// </summary>
		eTYPE_VIEW = 0,
		eTYPE_ANIM = eTYPE_VIEW + 1,
		eTYPE_CUT = eTYPE_ANIM + 1,
		eTYPE_NONE = eTYPE_CUT + 1,
		eTYPE_FOLDER = eTYPE_NONE + 1,
		eTYPE_SELECTION_SET = eTYPE_FOLDER + 1,
		eTYPE_ANIM_SCENE = 32,
		eTYPE_ANIM_ROOT_FOLDER = 34,
		/// <summary>
		/// Declared after eTYPE_ANIM_ROOT_FOLDER but numbered below it, so declaration order is not
		/// numeric order.
		/// </summary>
		eTYPE_ANIM_FOLDER = 33,
		eTYPE_ANIM_SCENE_FOLDER = 35,
		eTYPE_ANIM_CAMERA_AN = 36,
		eTYPE_ANIM_SELECTION_AN = eTYPE_ANIM_CAMERA_AN + 1,
		eTYPE_ANIM_SECTION_AN = 38,
		eTYPE_ANIM_KEYFRAME_CAMERA = eTYPE_ANIM_SECTION_AN + 1,
		eTYPE_ANIM_KEYFRAME_SELECTION = 40,
		eTYPE_ANIM_KEYFRAME_SECTION = 41,
		eTYPE_ANIM_SCRIPT = 48,
		/// <summary>
		/// 49 is one past the highest value, 48, not the number of members.
		/// </summary>
		eNUM_TYPES = 49,
	}

}

}
