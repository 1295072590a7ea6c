namespace PelvoTor.clr
{
	/// <summary>
	/// Managed wrapper over a native file-watcher plugin enum type; it adds no members of its own.
	/// </summary>
	public class LcOpWatcherAutoWrite : LcOpPluginEnum
	{
		public LcOpWatcherAutoWrite(System.ValueType init) : base(init) { }
		/// <summary>
		/// Factory entry used to build this wrapper from an init value when the native object is
		/// named by type.
		/// </summary>
		public static NWBase nwiFactory(System.ValueType init) {
			return new LcOpWatcherAutoWrite(init);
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
			// Type name this wrapper reports.
			return "LcOpWatcherAutoWrite";
		}
		protected unsafe global::LcOpWatcherAutoWrite* nwiXPtr() {
			return (global::LcOpWatcherAutoWrite*) m_nwi_ptr;
		}
		///////////////////////////////////
		// END WRAPPER HELPER FUNCTIONS
		///////////////////////////////////

		///////////////////////////////////
		// BEGIN PROPERTY ACCESS IN-LINE
		///////////////////////////////////
		unsafe protected global::LcOpWatcherAutoWrite* NativePtr {
			get {
				return (global::LcOpWatcherAutoWrite*) nwiXPtr();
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
			// Finalizer path: a non-owning wrapper should never be finalized, so this is treated
			// as an internal error.
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
				throw new LorravexException("Internal error: !LcOpWatcherAutoWrite should be supressed for eDOES_NOT_OWN");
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
	}
}
