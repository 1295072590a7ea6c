namespace PelvoTor.clr
{
	/// <summary>
	/// Wraps a native viewport background, which has a style and a set of indexed colours.
	/// </summary>
	public class LcOpBackground : NWBase
	{
//		////////////
//		// ENUMS
//		////////////
		public enum BackgroundStyle
		{
			eSTYLE_PLAIN			= 0,
			eSTYLE_GRADUATED		= 1,
			eSTYLE_HORIZON			= 2
		}
		
		/// <summary>
		/// Colour slots for each style: one for plain, two for graduated, four for horizon.
		/// </summary>
		public enum ColourIndex
		{
			ePLAIN_COLOUR			= 0,
			eGRADUATED_COLOUR_1		= 1,
			eGRADUATED_COLOUR_2		= 2,
			eHORIZON_COLOUR_1		= 3,
			eHORIZON_COLOUR_2		= 4,
			eHORIZON_COLOUR_3		= 5,
			eHORIZON_COLOUR_4		= 6
		}

//		/////////////
//		// STD CTORs
//		/////////////
		public unsafe LcOpBackground()
			: base( (System.ValueType) null ) 
		{
			bool filter_errors = false;
			try {					
				// Raw native allocation of 176 bytes, which must match the native object size.
				global::LcOpBackground* new_native = (global::LcOpBackground*) Module1.@new(176u);
				bool error_raised = false;
				global::LcOpBackground* new_native_init;
				try {
					if (null != new_native) {
						new_native_init = NativeMethods.nwiLcOpBackground(new_native);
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
						Module1.delete(new_native);
					}
				}
				// Takes ownership; a null result from a failed allocation is passed on as it is.
				nwiInit(new_native_init, NWInit.EPtrType.eOWN, null);
				// all ok, no exceptions to be filtered!
				filter_errors = true;
			}	
			finally {
				// Any failure before ownership is taken disposes the half-built wrapper so it is
				// not left to the finalizer.
				if (filter_errors != true) {
					base.Dispose(true);
				}
			}
		}

		public LcOpBackground(System.ValueType init) : base(init) { }
		
		public static NWBase nwiFactory(System.ValueType init) {
			return new LcOpBackground(init);
		}
		
		////////////////////////////////////
		// BEGIN CLASS SPECIALIZED OPERATORS
		////////////////////////////////////
		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe bool op_Equality(LcOpBackground arg1, LcOpBackground arg2) {
			// Two null references are equal; null and non-null are not. Otherwise the native
			// equality decides.
			if (null == (object) arg1) {
				return ( null == (object) arg2 ? true : false );
			}
			if (null == (object) arg2) {
				return false;
			}
			
			// arg1.NativePtr
			global::LcOpBackground* native_arg1 = arg1.nwiXPtr();
			// arg2.NativePtr
			global::LcOpBackground* native_arg2 = arg2.nwiXPtr();
			return NativeMethods.LcOpBackground_op_equal( native_arg1, native_arg2 );
		}
		
		public unsafe LcOpBackground.BackgroundStyle GetStyle() {
			nwiRuntimeChecks( false );
			return (LcOpBackground.BackgroundStyle) NativeMethods.LcOpBackground_GetStyle( NativePtr );
		}

		public unsafe void SetStyle( LcOpBackground.BackgroundStyle background_style) {
			nwiRuntimeChecks( false );
			NativeMethods.LcOpBackground_SetStyle( NativePtr, ( global::LcOpBackground.BackgroundStyle )background_style );
			// Keeps this wrapper alive until the native call returns.
			System.GC.KeepAlive( this );
		}

		public unsafe void Reset() {
			nwiRuntimeChecks( false );
			NativeMethods.LcOpBackground_Reset( NativePtr );
			System.GC.KeepAlive( this );
		}

		////////////////////////////////////
		// END CLASS SPECIALIZED OPERATORS
		////////////////////////////////////
		
		////////////////////////////////////
		// BEGIN CLASS SPECIALIZED "MANAGER"
		////////////////////////////////////

		public static unsafe LcOpBackground nwiCreator(
			System.IntPtr ptr_in,
			sbyte*        ptr_name,
			NWInit.EPtrType ptr_type,
			IObjectManager manager ) 
		{
			NWBase return_value;
			string class_name;
			string base_name;
		
			global::LcOpBackground* local_ptr_in = (global::LcOpBackground*)ptr_in.ToPointer();
			// A null native pointer yields a null wrapper, not an empty one.
			if ( null == local_ptr_in ) // invalid native instance - "null object"
				return null;
		
			// Only borrowed and referenced pointers keep the object manager; owning pointers drop
			// it.
			switch( ptr_type ) {
				case NWInit.EPtrType.eDOES_NOT_OWN:
				case NWInit.EPtrType.eREF:
					break;
				default:
					manager = null;
					break;
			}
		
			// The name pointer is offset by two characters before use, for both the runtime name
			// lookup and the base name.
			string name = new string( Module1.cxb( local_ptr_in, ( ptr_name + 2 ) ) );
			class_name = "PelvoTor.clr.";
			class_name = class_name + name;
			
			base_name = "PelvoTor.clr.";
			name = new string( ( ptr_name + 2 ) );
			base_name = base_name + name;

			NWInit t2;
			t2.m_nwi_ptr = local_ptr_in;
			t2.m_nwi_ptr_type = ptr_type;
			t2.m_nwi_manager = manager;
			
			// Tries the exact runtime class first, then falls back to the declared base; returns
			// null if neither is registered.
			return_value = FactoryDict.Factory(class_name, t2);
			if ( null == return_value ) 
			{
				return_value = FactoryDict.Factory(base_name, t2);
				if ( null == return_value ) 
				{
					return null;
				}
			}
			return (LcOpBackground) return_value;
		}

		////////////////////////////////////
		// END CLASS SPECIALIZED "MANAGER"
		////////////////////////////////////

		///////////////////////////////////
		// BEGIN WRAPPER HELPER FUNCTIONS
		///////////////////////////////////
		public override bool Equals(object obj) {
			// Always false, so two wrappers never compare equal through Equals; use the equality
			// operator for native comparison.
			return false;
		}
		public override void nwAssign(object obj) {
		}
		public override object nwCopy() {
			return null;                                  
		}
		public override string nwType() {
			return "LcOpBackground";
		}
		protected unsafe global::LcOpBackground* nwiXPtr() {
			return (global::LcOpBackground*) m_nwi_ptr;
		}
		///////////////////////////////////
		// END WRAPPER HELPER FUNCTIONS
		///////////////////////////////////

		///////////////////////////////////
		// BEGIN PROPERTY ACCESS IN-LINE
		///////////////////////////////////
		unsafe protected global::LcOpBackground* NativePtr {
			get {
				return (global::LcOpBackground*) nwiXPtr();
			}
		}

		///////////////////////////////////
		// END PROPERTY ACCESS IN-LINE
		///////////////////////////////////

		private void wrapper_cleanup() {
			wrapper_cleanup(false); // default
		}
		private void wrapper_cleanup_noown() {
			// Finalizer path: a non-owning wrapper should never be finalized, so this is treated
			// as an internal error.
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
				throw new LorravexException("Internal error: !LcOpBackground should be supressed for eDOES_NOT_OWN");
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
	}
}
