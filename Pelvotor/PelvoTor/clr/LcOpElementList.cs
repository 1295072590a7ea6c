/*
 * Wraps a native LcOpElementList under LcOpPluginEnum. Apart from the factory entry, the typed
 * pointer view and disposal, it has no members of its own.
 */
namespace PelvoTor.clr {
using System;

public class LcOpElementList : LcOpPluginEnum {
	public LcOpElementList(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpElementList(init);
	}

	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpElementList"; }

	new protected unsafe global::LcOpElementList *nwiXPtr() {
		return (global::LcOpElementList *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpElementList *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	/// <summary>
	/// Throws LorravexException for an eDOES_NOT_OWN pointer, so wrapper_cleanup(true) is reached
	/// only for other pointer types; Dispose still runs base.Dispose(false) afterwards.
	/// </summary>
	private void DtorComplete() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpElementList should be supressed for eDOES_NOT_OWN"); }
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
