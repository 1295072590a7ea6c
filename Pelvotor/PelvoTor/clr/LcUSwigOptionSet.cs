using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
	/// <summary>
	/// Option set whose native side keeps a handle back to this managed wrapper, so native code can
	/// reach it.
	/// </summary>
	public class LcUSwigOptionSet : LcUOptionSet 
	{
		public unsafe LcUSwigOptionSet() : base( null ) { // NULLPTR
			bool filter_errors = false;
			try {					
				// Allocates 40 bytes with malloc, which must match the native object size; failure
				// is released with the type's own delete.
				global::LcUSwigOptionSet* new_native = (global::LcUSwigOptionSet*) Lorravex.malloc(40u);
				bool error_raised = false;
				global::LcUSwigOptionSet* new_native_init;
				try {
					if (null != new_native) {
						new_native_init = Lorravex.nwiLcUSwigOptionSet(new_native);
						// Set on both branches once construction returns, so the finally only
						// deletes the memory if the native init threw.
						error_raised = true;
					}
					else {
						new_native_init = null;
						error_raised = true;
					}
				}
				finally {
					if (error_raised != true) {
						// Native object release stage 2.1 
						Lorravex.LcUSwigOptionSet_delete( new_native );
					}
				}
				// The GC handle keeps this wrapper reachable through the native userdata field;
				// the native pointer must be non-null here or this write faults.
				GCHandle gch = GCHandle.Alloc(this);
				new_native_init->m_userdata  = (IntPtr) gch;
				// Ownership moves to the wrapper only after the back-handle is stored.
				nwiInit(new_native_init, NWInit.EPtrType.eOWN, null); // new_native is now owned by the Managed Object			
				// all ok, no exceptions to be filtered!
				filter_errors = true;
			}	
			finally {
				// Any failure before ownership is taken disposes the half-built wrapper.
				if (filter_errors != true) {
					base.Dispose(true);
				}
			}
		}

		public LcUSwigOptionSet(System.ValueType init) : base(init) { }
		public static NWBase nwiFactory(System.ValueType init) {
			return new LcUSwigOptionSet(init);
		}

		///////////////////////////////////
		// BEGIN WRAPPER HELPER FUNCTIONS
		///////////////////////////////////
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Equals(object obj) {
			// Always false, so two wrappers never compare equal through Equals.
			return false;
		}
		public override void nwAssign(object obj) {
		}
		public override object nwCopy() {
			return null;
		}
		public override string nwType() {
			return "LcUSwigOptionSet";
		}
		/// <summary>
		/// Marks the pointer as referenced and takes a native reference through the base option-set
		/// call.
		/// </summary>
		protected unsafe override void nwiRef() {
			m_nwi_ptr_type = NWInit.EPtrType.eREF;
			Lorravex.LcUOptionSet_Ref( (global::LcUOptionSet*) nwiXPtr() );
		}
		protected unsafe global::LcUSwigOptionSet* nwiXPtr() {
			return (global::LcUSwigOptionSet*) m_nwi_ptr;
		}
		///////////////////////////////////
		// END WRAPPER HELPER FUNCTIONS
		///////////////////////////////////

		///////////////////////////////////
		// BEGIN PROPERTY ACCESS IN-LINE
		///////////////////////////////////
		unsafe protected global::LcUSwigOptionSet *NativePtr {
			get {
				return nwiXPtr();
			}
		}

		///////////////////////////////////
		// END PROPERTY ACCESS IN-LINE
		///////////////////////////////////

		///////////////////////////////////
		// BEGIN WRAPPER VIRTUAL FUNCTIONS
		///////////////////////////////////
		private void wrapper_cleanup() {
			wrapper_cleanup(false); // default
		}

		private void wrapper_cleanup_noown() {
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
				// Finalizer path: a non-owning wrapper should never be finalized, so this is
				// treated as an internal error.
				throw new LorravexException("Internal error: !LcUSwigOptionSet should be supressed for eDOES_NOT_OWN");
			}
			wrapper_cleanup(true);
		}

		// Dispose(bool disposing) executes in two distinct scenarios.
		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code. Managed and unmanaged resources
		// can be disposed.
		// If disposing equals false, the method has been called by the 
		// runtime from inside the finalizer and you should not reference 
		// other objects. Only unmanaged resources can be disposed.
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {  
			// Cleanup runs first; the finally makes the base dispose run even if cleanup throws.
			if (disposing) { // C# managed: auto at end of scope or using(){}
				try {
					wrapper_cleanup();
				}
				finally { // to ensure finalizer suppressed on all paths including throw
					base.Dispose(true);
				}	
			}
			else {
				try {
					// Finalizer path cleans up only owned native objects and throws for non-owning
					// ones.
					wrapper_cleanup_noown();
				}
				finally { // to ensure finalizer suppressed on all paths including throw
					base.Dispose(false);
				}
			}
		}

		///////////////////////////////////
		// END WRAPPER VIRTUAL FUNCTIONS
		///////////////////////////////////
	}
}
