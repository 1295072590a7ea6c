using System;
using System.Runtime.InteropServices;
using static NativeMethods;

namespace PelvoTor.clr
{
    // Static interface for standard error and warning management.
    // LcUError takes ownership of the error components that it is passed, i.e.
    // failure to call LcUError::popOutput will cause undefined behaviour.
    public class LcUError : LcUSysError
 	{
		/// <summary>
		/// Derives from LcUSysError, so the cast in LcUSysError.nwiCreator succeeds for LcUError
		/// objects too.
		/// </summary>
		public LcUError(ValueType init) : base(init) 
		{
		}
		
		public static new NWBase nwiFactory(ValueType init)
		{
			return new LcUError(init);
		}

        // Initialise this component - use if !LcUError dependency has to be released early
        unsafe public static new void Initialise() {
            // Hides the base static, so LcUSysError.Initialise and LcUError.Initialise start
            // different native components.
            __NWUNITS__clrwrappers_LcUError_Initialise();
        }

        // Terminate this component - use if !LcUError dependency has to be released early
        unsafe public static new void Terminate() {
            __NWUNITS__clrwrappers_LcUError_Terminate();
        }

        // Returns: True if the !LcUError component has been initialised
        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public static new bool IsInitialised() {
            return( (__NWUNITS__clrwrappers_LcUError_IsInitialised() == 0)
                ? false : true );
        }

        // Posts a message of the given severity to the error channel.
        unsafe public static void PostWideString(LcUSysError.Severity severity, String msg) {
            fixed (char* wide_msg = msg) {
                __NWUNITS__clrwrappers_LcUError_PostWideString((int)severity, wide_msg);
            }
        }

        // Writes a message to the error log only.
        unsafe public static void LogWideString(String msg) {
            fixed (char* wide_msg = msg) {
                __NWUNITS__clrwrappers_LcUError_LogWideString(wide_msg);
            }
        }

        [return : MarshalAs(UnmanagedType.U1)]
        public override bool Equals(Object obj) { return false; }

        public override void nwAssign(Object obj) {}
        public override Object nwCopy() { return null; }

     	public override String nwType() { return "LcUError"; }

		protected new unsafe global::LcUError* nwiXPtr() { return (global::LcUError*)m_nwi_ptr; }
		/// <summary>
		/// Hides the base NativePtr so that members of this class see the native LcUError type.
		/// </summary>
		protected new unsafe global::LcUError* NativePtr { get { return nwiXPtr(); } }

        void nwiCleanup_DoesNotOwn() {
            wrapper_cleanup(false);
        }

        void nwiCleanup_Own() {
            // Each class has its own private cleanup, and this check repeats the base class rule
            // for LcUError.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {throw (new LorravexException("Internal error: !LcUError should be supressed for eDOES_NOT_OWN"));}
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
