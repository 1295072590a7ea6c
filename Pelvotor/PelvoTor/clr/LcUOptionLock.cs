/*
 * Wraps a native LcUOptionLock in an NWBase wrapper. The parameterless constructor builds a new
 * native instance that the wrapper owns (eOWN). nwiCreator instead wraps an existing pointer
 * through a factory looked up by type name. Dispose routes both explicit disposal and finalization
 * to wrapper_cleanup before the base Dispose.
 */
namespace PelvoTor.clr {
using System;
using System.Runtime.InteropServices;
public class LcUOptionLock : NWBase {
	public unsafe LcUOptionLock() : base((ValueType)null) {
		bool initialized = false;
		try {
			// If Module1.@new returns null, dwa is skipped and m_ptr stays null.
			global::LcUOptionLock* m_mem = (global::LcUOptionLock*)Module1.@new(1u);
			global::LcUOptionLock* m_ptr = null;
			bool constructed = false;
			try {
				if ( m_mem != null ) {
					m_ptr = Module1.dwa((global::LcUOptionLock*)(m_mem) );
				}
				constructed = true;
			} finally {
				// constructed is still false only when dwa threw, so the raw block is freed and
				// doesn't leak.
				if ( !constructed ) {
					Module1.delete((void*)(m_mem) );
				}
			}
			nwiInit((void*)(m_ptr), NWInit.EPtrType.eOWN, null);
			initialized = true;
		} finally {
			// If nwiInit throws, the half-built wrapper is disposed before the exception leaves
			// the constructor.
			if ( !initialized ) { base.Dispose(true); }
		}
	}
	
	public LcUOptionLock(ValueType init) : base(init) {
	}
	
	public static NWBase nwiFactory(ValueType init) {
		return new LcUOptionLock(init);
	}

	public static unsafe LcUOptionLock nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
			NWInit.EPtrType ptr_type, IObjectManager manager)
	{
		global::LcUOptionLock* m_ptr = (global::LcUOptionLock*)ptr_in.ToPointer();
		if ( m_ptr == null ) {
			return null;
		}
		// Only eDOES_NOT_OWN and eREF keep the manager; every other pointer type is wrapped with a
		// null manager.
		switch ( ptr_type ) {
		case NWInit.EPtrType.eDOES_NOT_OWN:
		case NWInit.EPtrType.eREF:
			break;
		default:
			manager = null;
			break;
		}
		// The name built with Module1.cxb is tried first, then ptr_name past its first two bytes
		// on its own; null means neither name found a factory.
		string mnaged_type_name = "PelvoTor.clr.";
		mnaged_type_name += new string(Module1.cxb((void*)m_ptr, (sbyte*)((ptr_name)+2)));
		string cpp_type_name = "PelvoTor.clr.";
		cpp_type_name += new string(((ptr_name)+2));
		NWInit init = new NWInit();
		init.m_nwi_ptr = (void*)m_ptr;
		init.m_nwi_ptr_type = ptr_type;
		init.m_nwi_manager = manager;
		NWBase ret_val = FactoryDict.Factory(mnaged_type_name,init);
		if ( ret_val == null ) {
			ret_val = FactoryDict.Factory(cpp_type_name,init);
			if ( ret_val == null ) {
				return null;
			}
		}
		return (LcUOptionLock)ret_val;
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
		return "LcUOptionLock";
	}

	protected unsafe global::LcUOptionLock* nwiXPtr() {
		return (global::LcUOptionLock*)( base.m_nwi_ptr);
	}

	protected unsafe global::LcUOptionLock* NativePtr {
		get { return ((global::LcUOptionLock*)this.nwiXPtr()); }
	}
	
	private void __unmanaged_destructor__() {
		this.wrapper_cleanup(false);
	}
	
	private void __unmanaged_finalizer__() {
		// A non-owning wrapper must have finalization suppressed; reaching here with eDOES_NOT_OWN
		// throws before any cleanup.
		if ( NWInit.EPtrType.eDOES_NOT_OWN == base.m_nwi_ptr_type ) {
			throw new LorravexException(
				"Internal error: !LcUOptionLock should be supressed for eDOES_NOT_OWN");
		}
		this.wrapper_cleanup(true);
	}
	
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
		// Explicit disposal passes false to wrapper_cleanup and finalization passes true;
		// base.Dispose runs in finally either way.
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
