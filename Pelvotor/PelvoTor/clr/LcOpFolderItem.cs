/*
 * Creates and wraps a native LcOpFolderItem, a kind of group item. The parameterless constructor
 * allocates and constructs the native object itself and wraps it as owned. The ValueType
 * constructor and nwiFactory instead wrap an existing pointer passed in an NWInit value.
 */
namespace PelvoTor.clr {
using System;

public class LcOpFolderItem : LcOpGroupItem {
unsafe public LcOpFolderItem() : base(null) {
	bool success = false;
	try {
		global::LcOpFolderItem *raw;
		// Requests 40 bytes with one-byte alignment from Module1.cwe, for the native object to be
		// constructed in place.
		raw = (global::LcOpFolderItem *) Module1.cwe(40, LcUMemory.Alignment.A_ONE_BYTE);
		global::LcOpFolderItem *result = null;
		bool ___loadFixup = false;
		try {
			if (raw != null) {
				result = NativeMethods.CLR__LcOpFolderItem_Construct(raw);
				___loadFixup = true;
			} else {
				result = null;
				___loadFixup = true;
			}
		} finally {
			// The raw block is freed only when construction throws; a null allocation skips
			// construction and passes a null result on to nwiInit.
			if (!___loadFixup) {
				Module1.delete(raw);
			}
		}
		nwiInit(result, NWInit.EPtrType.eOWN, null);
		success = true;
	} finally {
		// Any exception after base(null) disposes the partly built wrapper before the exception
		// propagates.
		if (!success) {
			base.Dispose(true);
		}
	}
}

	public LcOpFolderItem(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpFolderItem(init);
	}

	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpFolderItem"; }

	new protected unsafe global::LcOpFolderItem *nwiXPtr() {
		return (global::LcOpFolderItem *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpFolderItem *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	private void DtorComplete() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpFolderItem should be supressed for eDOES_NOT_OWN"); }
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
