using System;
using System.Runtime.InteropServices;
using static NativeMethods;

namespace PelvoTor.clr
{
    // Simple interface for managing and working with relatively small
    // strings. The buffers are re-allocated to be exactly the correct
    // size. Therfore they should not be used for large, performance critical,
    // strings or for large numbers of strings.
    //
    // Note that all functions copy the input parameters.
    public class LcUString : NWBase
    {
        /// <summary>
        /// Allocates an owned native string of 4 bytes with default alignment. The first int is
        /// zeroed so the new string starts empty.
        /// </summary>
        unsafe public LcUString() : base((ValueType)null) {
            try {
                global::LcUString* p = (global::LcUString*)__NWUNITS__clrwrappers_LcUString_LcUString(
                    4u, LcUMemory.Alignment.eALIGN_DEFAULT);
                // A null allocation is still passed on to nwiInit unchanged; only the zeroing is
                // skipped.
                if (p != null) {
                    *(int*)p = 0;
                }
                nwiInit((void *)p, NWInit.EPtrType.eOWN, null);
            } catch {                
                // If allocation or init throws, the partly built wrapper is disposed before the
                // exception is rethrown.
                base.Dispose(true);
                throw;
            }
        }
        
		public LcUString(ValueType init) : base(init) 
		{
		}
		
		/// <summary>
		/// Registered by FactoryDict under "PelvoTor.clr.LcUString".
		/// </summary>
		public static new NWBase nwiFactory(ValueType init)
		{
			return new LcUString(init);
		}

        // Initialise this component - use if !LcUString dependency has to be released early
        unsafe public static void Initialise() {
            __NWUNITS__clrwrappers_LcUString_Initialise();
        }

        // Terminate this component - use if !LcUString dependency has to be released early
        unsafe public static void Terminate() {
            __NWUNITS__clrwrappers_LcUString_Terminate();
        }

        // Returns: True if the !LcUString component has been initialised
        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public static bool IsInitialised() {
            return( (__NWUNITS__clrwrappers_LcUString_IsInitialised() == 0)
                ? false : true );
        }

        // liber constructor
        public static unsafe LcUString nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
            NWInit.EPtrType ptr_type, IObjectManager manager) {
            
            NWBase nwobj;
            global::LcUString* p =  (global::LcUString*)ptr_in.ToPointer();
            if (null == p) {
                return null;
            }

            switch (ptr_type) {
                case NWInit.EPtrType.eDOES_NOT_OWN:
                case NWInit.EPtrType.eREF:
                    break;

                default:
                    manager = null;
                    break;
            }

            const string nspace = "PelvoTor.clr.";
            string clr_ptr_name = new string(__NWUNITS__clrwrappers_LcUString_wrappers_name(p, ptr_name+2));
            // look for derived type before base
            string derived_type = nspace + clr_ptr_name;
            // look for base type after
            string nspace_type = nspace + new string(ptr_name + 2);


            NWInit init;
            init.m_nwi_ptr       = (void*)p;
            init.m_nwi_ptr_type  = ptr_type;
            init.m_nwi_manager   = manager;

            // Lets a subclass wrapper registered under the native runtime name take priority over
            // LcUString itself.
            nwobj = FactoryDict.Factory(derived_type, init);
            
            if (null == nwobj) {
                nwobj = FactoryDict.Factory(nspace_type, init);
                
                if (null == nwobj) {
                    return null;
                }
            }

            return (LcUString)nwobj;
        }
        
        [return : MarshalAs(UnmanagedType.U1)]
        public override bool Equals(Object obj) { return false; }

        public override void nwAssign(Object obj) {}
        public override Object nwCopy() { return null; }

     	public override String nwType() { return "LcUString"; }

		protected unsafe global::LcUString* nwiXPtr() { return (global::LcUString*)m_nwi_ptr; }
		protected unsafe global::LcUString* NativePtr { get { return nwiXPtr(); } }

        void nwiCleanup_DoesNotOwn() {
            wrapper_cleanup(false);
        }

        void nwiCleanup_Own() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {throw (new LorravexException("Internal error: !LcUString should be supressed for eDOES_NOT_OWN"));}
            wrapper_cleanup(true);
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
			        nwiCleanup_DoesNotOwn();
                } finally {
                    base.Dispose(disposing);
                }
                return;
            }
            try {
                nwiCleanup_Own();
            } finally {
                base.Dispose(disposing);
            }
        }
    }
}
