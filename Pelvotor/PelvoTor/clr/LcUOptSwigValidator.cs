using System;
using System.Runtime.CompilerServices;

namespace PelvoTor.clr
{
	/// <summary>
	/// Wrapper for a native option validator whose referencing bumps the native count directly.
	/// </summary>
	public class LcUOptSwigValidator : LcUOptionValidator
	{
		public LcUOptSwigValidator(System.ValueType init) : base(init) { }
		public static NWBase nwiFactory(System.ValueType init) {
			return new LcUOptSwigValidator(init);
		}
	
		///////////////////////////////////
		// BEGIN WRAPPER HELPER FUNCTIONS
		///////////////////////////////////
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
			return "LcUOptSwigValidator";
		}
		/// <summary>
		/// Marks the pointer as referenced and increments the native reference count on the base
		/// validator layout, with no locking.
		/// </summary>
		protected unsafe override void nwiRef() {
			m_nwi_ptr_type = NWInit.EPtrType.eREF;
			global::LcUOptionValidator *validator = (global::LcUOptionValidator *)nwiXPtr();
			validator->m_references++;
		}
		protected unsafe global::LcUOptSwigValidator* nwiXPtr() {
			return (global::LcUOptSwigValidator*) m_nwi_ptr;
		}
		///////////////////////////////////
		// END WRAPPER HELPER FUNCTIONS
		///////////////////////////////////

		///////////////////////////////////
		// BEGIN PROPERTY ACCESS IN-LINE
		///////////////////////////////////
		unsafe protected global::LcUOptSwigValidator* NativePtr {
			get {
				return (global::LcUOptSwigValidator*) nwiXPtr();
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
				throw new LorravexException("Internal error: !LcUOptSwigValidator should be supressed for eDOES_NOT_OWN");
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
		protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {  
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
