/*
 * Wraps a native element class, exposing its name and user name read straight from native memory.
 * Wrappers are created in two ways: InternalCreator wraps a pointer directly with the ownership
 * the caller chooses, while nwiCreator resolves the concrete managed class by name through
 * FactoryDict. Dispose then chooses between the two cleanup paths.
 */
namespace PelvoTor.clr {
using System;
using System.Runtime.InteropServices;

public partial class LcOpElementClass : NWBase {
	public LcOpElementClass(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpElementClass(init);
	}

	unsafe public string GetName() {
		nwiRuntimeChecks(false);
		// The first 32-bit slot of the native object is taken as a pointer to an ANSI string; a
		// zero slot makes PtrToStringAnsi return null.
		return Marshal.PtrToStringAnsi((IntPtr)(*((int *)NativePtr + 0)));
	}
	unsafe public string GetUserNameW() {
		nwiRuntimeChecks(false);
		// Same read from the second slot (byte offset 4), decoded as UTF-16 instead of ANSI.
		return Marshal.PtrToStringUni((IntPtr)(*((int *)NativePtr + 1)));
	}

	/// <summary>
	/// Entry of the newer Api.Interop wrappers (012) that name this class: wraps a native element
	/// class they hand over; only an owned pointer is freed with the wrapper.
	/// </summary>
	unsafe static public LcOpElementClass InternalCreator(IntPtr ptr_in, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
		if (ptr_in == IntPtr.Zero) {
			return null;
		}
		// Only Owned maps to eOWN; every other ownership value becomes eDOES_NOT_OWN, and the
		// wrapper is built with no manager.
		NWInit.EPtrType ptr_type = ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned ? NWInit.EPtrType.eOWN : NWInit.EPtrType.eDOES_NOT_OWN;
		return new LcOpElementClass(new NWInit(ptr_in.ToPointer(), ptr_type, null));
	}

	unsafe static public LcOpElementClass nwiCreator(IntPtr ptr_in, SByte *ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
		NWBase new_obj;
		string ClassName, NamespaceClassName, NameType;

		global::LcOpElementClass *nwi = (global::LcOpElementClass *) ptr_in.ToPointer();
		if (nwi == null) {
			return null;
		}
		// Managers are kept only for eDOES_NOT_OWN and eREF pointers and dropped for every other
		// type.
		switch (ptr_type) {
			case NWInit.EPtrType.eDOES_NOT_OWN:
				break;
			case NWInit.EPtrType.eREF:
				break;
			default:
				manager = null;
				break;
		}
		// Builds two candidate class names, each prefixed with "PelvoTor.clr.". The first comes
		// from Module1.cxb applied to the native object and the name past its first two bytes, the
		// second from that same suffix read as an ANSI string.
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
		
		// The first name wins when FactoryDict finds it; otherwise the second is tried, and null
		// comes back if neither resolves.
		new_obj = FactoryDict.Factory(NamespaceClassName, NWInit1);
		if (new_obj == null) {
			new_obj = FactoryDict.Factory(ClassName, NWInit1);
			if (new_obj == null) {
				return null;
			}
		}
		return (LcOpElementClass) new_obj;
	}

	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpElementClass"; }

	new protected unsafe global::LcOpElementClass *nwiXPtr() {
		return (global::LcOpElementClass *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpElementClass *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	private void DtorComplete() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpElementClass should be supressed for eDOES_NOT_OWN"); }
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
