/*
 * Wraps a native LcOpNotify as a subclass of LcOpPluginEnum, adding only the shared plumbing: a
 * FactoryDict entry, a NativePtr view typed as the native object, and disposal.
 */
namespace PelvoTor.clr {
using System;

public class LcOpNotify : LcOpPluginEnum {
	public LcOpNotify(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpNotify(init);
	}

	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpNotify"; }

	new protected unsafe global::LcOpNotify *nwiXPtr() {
		return (global::LcOpNotify *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpNotify *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	private void DtorComplete() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpNotify should be supressed for eDOES_NOT_OWN"); }
		wrapper_cleanup(true);
	}

	/// <summary>
	/// True routes to DtorDeleting and false to DtorComplete, which throws first for an
	/// eDOES_NOT_OWN pointer; the finally still hands the same flag to base.Dispose.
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
