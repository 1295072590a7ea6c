/*
 * Wraps a native LcOpAutoLock so managed code can read its lock flag. It also turns a raw native
 * pointer into the matching managed wrapper through FactoryDict: nwiCreator resolves the wrapper
 * class by name, and nwiFactory builds it from an NWInit value. Dispose then picks one of two
 * cleanup paths from its flag.
 */
namespace PelvoTor.clr {
using System;
using System.Runtime.InteropServices;

public partial class LcOpAutoLock : NWBase {
	public LcOpAutoLock(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpAutoLock(init);
	}

	unsafe public bool IsLocked() {
		nwiRuntimeChecks(false);
		// Reads the 32-bit int at byte offset 12 of the native object; any nonzero value counts as
		// locked, not just 1.
		return *(int *)((byte *) NativePtr + 12) != 0;
	}

	unsafe static public LcOpAutoLock nwiCreator(IntPtr ptr_in, SByte *ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
		NWBase new_obj;
		string ClassName, NamespaceClassName, NameType;

		global::LcOpAutoLock *nwi = (global::LcOpAutoLock *) ptr_in.ToPointer();
		if (nwi == null) {
			return null;
		}
		// Only eDOES_NOT_OWN and eREF keep the caller's manager; any other pointer type, eOWN
		// included, is wrapped with a null manager.
		switch (ptr_type) {
			case NWInit.EPtrType.eDOES_NOT_OWN:
				break;
			case NWInit.EPtrType.eREF:
				break;
			default:
				manager = null;
				break;
		}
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
		
		// The name built through Module1.cxb is tried first, and the plain ANSI name only if that
		// lookup gives null. Both names start past the first two bytes of ptr_name, and null from
		// both lookups returns null.
		new_obj = FactoryDict.Factory(NamespaceClassName, NWInit1);
		if (new_obj == null) {
			new_obj = FactoryDict.Factory(ClassName, NWInit1);
			if (new_obj == null) {
				return null;
			}
		}
		return (LcOpAutoLock) new_obj;
	}

	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpAutoLock"; }

	new protected unsafe global::LcOpAutoLock *nwiXPtr() {
		return (global::LcOpAutoLock *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpAutoLock *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	private void DtorComplete() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpAutoLock should be supressed for eDOES_NOT_OWN"); }
		wrapper_cleanup(true);
	}

	/// <summary>
	/// The finally blocks make base.Dispose run even when cleanup throws, as DtorComplete does for
	/// an eDOES_NOT_OWN pointer.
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
