/*
 * Managed wrapper for a native LcOpDeltaElement, derived from LcOpElement, with no accessors of
 * its own. nwiFactory builds it from an NWInit value, NativePtr views the stored pointer as the
 * native type, and Dispose picks a cleanup path.
 */
namespace PelvoTor.clr {
using System;

public class LcOpDeltaElement : LcOpElement {
	public LcOpDeltaElement(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpDeltaElement(init);
	}

	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpDeltaElement"; }

	new protected unsafe global::LcOpDeltaElement *nwiXPtr() {
		return (global::LcOpDeltaElement *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpDeltaElement *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	private void DtorComplete() {
		// The false path of Dispose refuses a pointer this wrapper does not own: it throws before
		// wrapper_cleanup(true) can run.
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpDeltaElement should be supressed for eDOES_NOT_OWN"); }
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
