/*
 * Wraps a native LcUComponent so managed code can initialise, terminate and query it through
 * NativeMethods. Instance methods call nwiRuntimeChecks and then reach the native object through
 * NativePtr, which casts the pointer held by NWBase. Native pointers become wrappers through
 * nwiCreator, which asks FactoryDict for a class by the object's runtime type name and falls back
 * to the base name. Dispose takes a different cleanup path for explicit disposal than for
 * finalization.
 */
using System;
using System.Runtime.InteropServices;
using static NativeMethods;

namespace PelvoTor.clr
{
    // Minimal life-cycle management for your code modules.
    public class LcUComponent : NWBase
	{
		public LcUComponent(ValueType init) : base(init) 
		{
		}
		
		/// <summary>
		/// FactoryDict finds this method by reflection and registers it as
		/// "PelvoTor.clr.LcUComponent", a key built from the class name, so renaming the class or
		/// this method removes it from lookup.
		/// </summary>
		public static new NWBase nwiFactory(ValueType init)
		{
			return new LcUComponent(init);
		}

        // info - (optional)
        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public bool Initialise(string name) {
            nwiRuntimeChecks(false);
            global::LcUComponent* native = NativePtr;
            // The ANSI copy of name lives in unmanaged memory and is freed only after the native
            // call that receives it has returned.
            sbyte* ansi_name = (sbyte*)Marshal.StringToHGlobalAnsi(name).ToPointer();
            // This overload passes null for info; the int result maps to true for any non-zero
            // value.
            int result = __NWUNITS__clrwrappers_LcUComponent_Initialise(native, ansi_name, null);
            Marshal.FreeHGlobal((IntPtr)ansi_name);
            return( (result == 0) ? false : true );
        }

        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public bool Initialise(string name, string info) {
            nwiRuntimeChecks(false);
            global::LcUComponent* native = NativePtr;
            sbyte* ansi_name = (sbyte*)Marshal.StringToHGlobalAnsi(name).ToPointer();
            sbyte* ansi_info = (sbyte*)Marshal.StringToHGlobalAnsi(info).ToPointer();
            int result = __NWUNITS__clrwrappers_LcUComponent_Initialise(native, ansi_name, ansi_info);
            Marshal.FreeHGlobal((IntPtr)ansi_name);
            Marshal.FreeHGlobal((IntPtr)ansi_info);
            return( (result == 0) ? false : true );
        }

        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public bool Terminate() {
            nwiRuntimeChecks(false);
            return( (__NWUNITS__clrwrappers_LcUComponent_Terminate(NativePtr) == 0) ? false : true );
        }

        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsInitialised() {
            nwiRuntimeChecks(false);
            // Reads the native m_initialised field directly instead of calling an exported
            // function; zero is false and any other value is true.
            return( (NativePtr->m_initialised == 0) ? false : true );
        }

        unsafe public String GetName() {
            nwiRuntimeChecks(false);
            // Copies the native null-terminated wide string into a new managed string, so later
            // native changes don't alter the result.
            return(new string(NativePtr->m_name));
        }

        unsafe public String GetInfo() {
            nwiRuntimeChecks(false);
            return(new string(NativePtr->m_info));
        }

        // liber constructor
        public static unsafe LcUComponent nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
            NWInit.EPtrType ptr_type, IObjectManager manager) {
            
            NWBase nwobj;
            global::LcUComponent* p =  (global::LcUComponent*)ptr_in.ToPointer();
            if (null == p) {
                return null;
            }

            // Only borrowed pointers (eDOES_NOT_OWN, eREF) keep the object manager; for any other
            // type the wrapper is built with none.
            switch (ptr_type) {
                case NWInit.EPtrType.eDOES_NOT_OWN:
                case NWInit.EPtrType.eREF:
                    break;

                default:
                    manager = null;
                    break;
            }

            const string nspace = "PelvoTor.clr.";
            // ptr_name + 2 skips two characters in both names. If wrappers_name returns "MyComp",
            // the key "PelvoTor.clr.MyComp" is tried first, then "PelvoTor.clr." plus the name at
            // ptr_name + 2, and null is returned if FactoryDict holds neither.
            string clr_ptr_name = new string(__NWUNITS__clrwrappers_LcUComponent_wrappers_name(p, ptr_name+2));
            // look for derived type before base
            string derived_type = nspace + clr_ptr_name;
            // look for base type after
            string nspace_type = nspace + new string(ptr_name + 2);


            NWInit init;
            init.m_nwi_ptr       = (void*)p;
            init.m_nwi_ptr_type  = ptr_type;
            init.m_nwi_manager   = manager;

            nwobj = FactoryDict.Factory(derived_type, init);
            
            if (null == nwobj) {
                nwobj = FactoryDict.Factory(nspace_type, init);
                
                if (null == nwobj) {
                    return null;
                }
            }

            return (LcUComponent)nwobj;
        }
        
        [return : MarshalAs(UnmanagedType.U1)]
        public override bool Equals(Object obj) { return false; }

        public override void nwAssign(Object obj) {}
        public override Object nwCopy() { return null; }

     	public override String nwType() { return "LcUComponent"; }

		protected unsafe global::LcUComponent* nwiXPtr() { return (global::LcUComponent*)m_nwi_ptr; }
		protected unsafe global::LcUComponent* NativePtr { get { return nwiXPtr(); } }

        void nwiCleanup_DoesNotOwn() {
            wrapper_cleanup(false);
        }

        void nwiCleanup_Own() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {throw (new LorravexException("Internal error: !LcUComponent should be supressed for eDOES_NOT_OWN"));}
            wrapper_cleanup(true);
        }

        /// <summary>
        /// Explicit disposal calls wrapper_cleanup(false). Finalization calls wrapper_cleanup(true)
        /// and throws for eDOES_NOT_OWN pointers. The finally blocks make base.Dispose run on both
        /// paths even when cleanup throws.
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
    }
}
