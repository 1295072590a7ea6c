/*
 * Wraps a native LcOpElement as a subclass of LcOpPluginEnum with no members beyond the shared
 * plumbing: a factory entry for FactoryDict, a typed NativePtr view and the two-way Dispose.
 */
namespace PelvoTor.clr {
using System;

public class LcOpElement : LcOpPluginEnum {
	public LcOpElement(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpElement(init);
	}

	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpElement"; }

	new protected unsafe global::LcOpElement *nwiXPtr() {
		return (global::LcOpElement *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpElement *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	private void DtorComplete() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpElement should be supressed for eDOES_NOT_OWN"); }
		wrapper_cleanup(true);
	}

	/// <summary>
	/// Dispose(true) reaches wrapper_cleanup(false) through DtorDeleting, and Dispose(false)
	/// reaches wrapper_cleanup(true) through DtorComplete. The finally blocks then pass the same
	/// flag to base.Dispose whether or not cleanup threw.
	/// </summary>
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
