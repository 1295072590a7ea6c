/*
 * Wraps the native system error component. Static calls start, stop, query and abort it through
 * NativeMethods, and Severity supplies the levels that LcUError passes to native code as ints.
 * LcUError derives from this class and hides these statics with its own. nwiCreator wraps a native
 * pointer by looking up only its own type name in FactoryDict, with no derived-name step.
 */
using System;
using System.Runtime.InteropServices;
using static NativeMethods;

namespace PelvoTor.clr
{
    // Utility class for error handling
    public class LcUSysError : NWBase
    {
		public LcUSysError(ValueType init) : base(init) 
		{
		}
		
		public static new NWBase nwiFactory(ValueType init)
		{
			return new LcUSysError(init);
		}
	
        // Initialise this component - use if !LcUSysError dependency has to be released early
        unsafe public static void Initialise() {
            __NWUNITS__clrwrappers_LcUSysError_Initialise();
        }

        // Terminate this component - use if !LcUSysError dependency has to be released early
        unsafe public static void Terminate() {
            __NWUNITS__clrwrappers_LcUSysError_Terminate();
        }

        // Returns: True if the LcUSysError component has been initialised
        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public static bool IsInitialised() {
            return( (__NWUNITS__clrwrappers_LcUSysError_IsInitialised() == 0)
                ? false : true );
        }

        // Aborts the current operation
        unsafe public static void Abort() {
            __NWUNITS__clrwrappers_LcUSysError_Abort();
        }

        /// <summary>
        /// The return value is marshalled as a one-byte bool, like the other bool results in these
        /// wrappers.
        /// </summary>
        [return : MarshalAs(UnmanagedType.U1)]
        public delegate bool GlobalErrorHandler(Severity severity, LcUComponent component, int error_id, String msg);

        // liber constructor
        public static unsafe LcUSysError nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
            NWInit.EPtrType ptr_type, IObjectManager manager) {
            
            NWBase nwobj;
            global::LcUSysError* p =  (global::LcUSysError*)ptr_in.ToPointer();
            if (null == p) {
                return null;
            }

            // Only eDOES_NOT_OWN and eREF pointers keep the manager; any other type drops it.
            switch (ptr_type) {
                case NWInit.EPtrType.eDOES_NOT_OWN:
                case NWInit.EPtrType.eREF:
                    break;

                default:
                    manager = null;
                    break;
            }

            const string nspace = "PelvoTor.clr.";
            // The only key is "PelvoTor.clr." plus ptr_name from its third character on. If that
            // reads "LcUError", the result is an LcUError, which the cast below accepts because it
            // derives from LcUSysError.
            string nspace_type = nspace + new string(ptr_name + 2);

            NWInit init;
            init.m_nwi_ptr       = (void*)p;
            init.m_nwi_ptr_type  = ptr_type;
            init.m_nwi_manager   = manager;

            nwobj = FactoryDict.Factory(nspace_type, init);
            
            if (null == nwobj) {
                return null;
            }

            return (LcUSysError)nwobj;
        }
        
        [return : MarshalAs(UnmanagedType.U1)]
        public override bool Equals(Object obj) { return false; }

        public override void nwAssign(Object obj) {}
        public override Object nwCopy() { return null; }

     	public override String nwType() { return "LcUSysError"; }

		protected unsafe global::LcUSysError* nwiXPtr() { return (global::LcUSysError*)m_nwi_ptr; }
		protected unsafe global::LcUSysError* NativePtr { get { return nwiXPtr(); } }

        void nwiCleanup_DoesNotOwn() {
            wrapper_cleanup(false);
        }

        void nwiCleanup_Own() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {throw (new LorravexException("Internal error: !LcUSysError should be supressed for eDOES_NOT_OWN"));}
            wrapper_cleanup(true);
        }

        /// <summary>
        /// Explicit disposal runs non-owning cleanup and finalization runs owning cleanup, which
        /// throws for eDOES_NOT_OWN; base.Dispose runs on both paths.
        /// </summary>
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


        public enum Severity
        {
            /// <summary>
            /// eERROR through eLOG take the values 0 to 5, so eNUM_SEVERITY, 6, is their count
            /// rather than a level; eANY is -1, outside that range.
            /// </summary>
            eNUM_SEVERITY           = 6,
            eLOG                    = 5,
            eDEBUG                  = 4,
            eASSERT                 = 3,
            ePRECONDITION           = 2,
            eWARNING                = 1,
            eERROR                  = 0,
            eANY                    = (-1)
        }

    }
}
