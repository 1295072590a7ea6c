namespace PelvoTor.clr
{

	/// <summary>
	/// Managed wrapper over a native simple progress object; cancel and start state are read and
	/// written straight on the native fields.
	/// </summary>
	public class LcOpSimpleProgress : LcOpProgress
	{
		public LcOpSimpleProgress(System.ValueType init) : base(init) { }
		/// <summary>
		/// Factory entry used to build this wrapper from an init value when the native object is
		/// named by type.
		/// </summary>
		public static NWBase nwiFactory(System.ValueType init) {
			return new LcOpSimpleProgress(init);
		}
		public unsafe double EndProgress() {
			// Runs the base runtime checks before the native pointer is touched.
			nwiRuntimeChecks(false);
			return NativeMethods.LcOpSimpleProgress_EndProgress(NativePtr);
		}
		public unsafe void SetCanceled() {
			nwiRuntimeChecks(false);
			// Writes the native cancel flag directly; any non-zero value reads back as canceled.
			NativePtr->m_fCanceled = 1;
			// Keeps this wrapper alive until the native write is done, so a finalizer cannot
			// release the native object mid-call.
			System.GC.KeepAlive(this); 
		}
		public unsafe bool IsCanceled() {
			nwiRuntimeChecks(false);
			// Non-zero counts as canceled, so a flag set natively to any non-zero value is seen
			// here.
			return NativePtr->m_fCanceled != 0;
		}
		public unsafe bool IsStarted() {
			nwiRuntimeChecks(false);
			return NativePtr->m_fStarted != 0;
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
			return "LcOpSimpleProgress";
		}
		protected unsafe global::LcOpSimpleProgress* nwiXPtr() {
			return (global::LcOpSimpleProgress*) m_nwi_ptr;
		}
		///////////////////////////////////
		// END WRAPPER HELPER FUNCTIONS
		///////////////////////////////////

		///////////////////////////////////
		// BEGIN PROPERTY ACCESS IN-LINE
		///////////////////////////////////
		unsafe protected global::LcOpSimpleProgress* NativePtr {
			get {
				return (global::LcOpSimpleProgress*) nwiXPtr();
			} 
		}

		///////////////////////////////////
		// END PROPERTY ACCESS IN-LINE
		///////////////////////////////////

		private void wrapper_cleanup() 
		{
			wrapper_cleanup(false); // default
		}

		private void wrapper_cleanup_noown()
		{
			// Finalizer path: a wrapper that does not own its native object must have had
			// finalization suppressed, so reaching here is an internal error.
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
				throw new LorravexException("Internal error: !LcOpSimpleProgress should be supressed for eDOES_NOT_OWN");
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
		protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) 
		{  
			// Explicit dispose always runs cleanup and always reaches the base dispose, even if
			// cleanup throws.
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
	}
}
