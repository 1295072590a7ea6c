/*
 * Wraps a native LcUOptionValidator with nothing beyond construction from an init value, a
 * reference hook and disposal. Equals always reports false, nwCopy returns null and nwAssign does
 * nothing.
 */
namespace PelvoTor.clr {
using System;
using System.Runtime.InteropServices;
public class LcUOptionValidator : NWBase {
	public LcUOptionValidator(ValueType init) : base(init) {
	}
	
	public static NWBase nwiFactory(ValueType init) {
		return new LcUOptionValidator(init);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public override bool Equals(object obj) {
		return false;
	}

	public override void nwAssign(object obj) {
	}

	public override object nwCopy() {
		return null;
	}

	public override string nwType() {
		return "LcUOptionValidator";
	}

	protected override unsafe void nwiRef() {
		base.m_nwi_ptr_type = NWInit.EPtrType.eREF;
		// Marks the wrapper eREF and adds 1 in place to the 32-bit int at byte offset 4 of the
		// native object.
		global::LcUOptionValidator* tmp_this = this.nwiXPtr();
		*(int*)((byte*)tmp_this+4) += 1;
	}

	protected unsafe global::LcUOptionValidator* nwiXPtr() {
		return (global::LcUOptionValidator*)( base.m_nwi_ptr);
	}

	protected unsafe global::LcUOptionValidator* NativePtr {
		get { return ((global::LcUOptionValidator*)this.nwiXPtr()); }
	}
	
	private void __unmanaged_destructor__() {
		this.wrapper_cleanup(false);
	}
	
	private void __unmanaged_finalizer__() {
		// A non-owning wrapper must never be finalized; if one is, this throws before
		// wrapper_cleanup(true) can run.
		if ( NWInit.EPtrType.eDOES_NOT_OWN == base.m_nwi_ptr_type ) {
			throw new LorravexException(
				"Internal error: !LcUOptionValidator should be supressed for eDOES_NOT_OWN");
		}
		this.wrapper_cleanup(true);
	}
	
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
		if ( disposing ) {
			try {
				this.__unmanaged_destructor__();
			} finally {
				base.Dispose(true);
			}
		} else {
			try {
				this.__unmanaged_finalizer__();
			} finally {
				base.Dispose(false);
			}
		}
	}

}

}
