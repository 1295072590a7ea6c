/*
 * Wraps a native resource section handle, an iterator over the entries of a resource
 * sub-directory. LcUResource.OpenSection creates it with an owned pointer positioned at the first
 * entry. Callers loop while IsValid is true, reading GetFullNameW and then calling Next, and
 * LcUResource.CloseSection releases the native section and zeroes Handle. Pointers that come from
 * native code reach managed code through nwiCreator, which picks the wrapper class by runtime type
 * name through FactoryDict.
 */
using System;
using System.Runtime.InteropServices;
using static NativeMethods;

namespace PelvoTor.clr
{
    // Maintains some state for an LcUResource::nextToken iterator.
    // Not used when directly interpreting the return from a call to
    // LcUResource::findString.
    public partial class LcUResourceSectionHandle : NWBase
	{
		public LcUResourceSectionHandle(ValueType init) : base(init) 
		{
		}
		
		public static new NWBase nwiFactory(ValueType init)
		{
			return new LcUResourceSectionHandle(init);
		}

        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsValid() {
            nwiRuntimeChecks(false);
            return( (__NWUNITS__clrwrappers_LcUResourceSectionHandle_IsValid(NativePtr) == 0) ? false : true );
        }

        /// <summary>
        /// GC.KeepAlive keeps this wrapper reachable until the native call returns, so finalization
        /// can't clean up the native handle while Next is still using it.
        /// </summary>
        unsafe public void Next() {
            nwiRuntimeChecks(false);
            __NWUNITS__clrwrappers_LcUResourceSectionHandle_Next(NativePtr);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The full path of the entry the handle is at.
        /// </summary>
        unsafe public void GetFullNameW(out String name) {
            nwiRuntimeChecks(false);
            // The managed copy of the native wide string stays valid after Next moves the handle
            // on.
            name = new string(__NWUNITS__clrwrappers_LcUResourceSectionHandle_GetFullNameW(NativePtr));
            GC.KeepAlive(this);
        }

        // liber constructor
        public static unsafe LcUResourceSectionHandle nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
            NWInit.EPtrType ptr_type, IObjectManager manager) {
            
            NWBase nwobj;
            global::LcUResourceSectionHandle* p =  (global::LcUResourceSectionHandle*)ptr_in.ToPointer();
            if (null == p) {
                return null;
            }

            // The object manager is kept only for eDOES_NOT_OWN and eREF; any other pointer type
            // gets a null manager.
            switch (ptr_type) {
                case NWInit.EPtrType.eDOES_NOT_OWN:
                case NWInit.EPtrType.eREF:
                    break;

                default:
                    manager = null;
                    break;
            }

            const string nspace = "PelvoTor.clr.";
            string clr_ptr_name = new string(__NWUNITS__clrwrappers_LcUResourceSectionHandle_wrappers_name(p, ptr_name+2));
            // look for derived type before base
            string derived_type = nspace + clr_ptr_name;
            // look for base type after
            string nspace_type = nspace + new string(ptr_name + 2);


            NWInit init;
            init.m_nwi_ptr       = (void*)p;
            init.m_nwi_ptr_type  = ptr_type;
            init.m_nwi_manager   = manager;

            // The key derived from wrappers_name is tried first. If FactoryDict has no entry for
            // it, the key built from ptr_name minus its first two characters is tried, and null is
            // returned if neither is registered.
            nwobj = FactoryDict.Factory(derived_type, init);
            
            if (null == nwobj) {
                nwobj = FactoryDict.Factory(nspace_type, init);
                
                if (null == nwobj) {
                    return null;
                }
            }

            return (LcUResourceSectionHandle)nwobj;
        }
        
        [return : MarshalAs(UnmanagedType.U1)]
        public override bool Equals(Object obj) { return false; }

        public override void nwAssign(Object obj) {}
        public override Object nwCopy() { return null; }

     	public override String nwType() { return "LcUResourceSectionHandle"; }

		protected unsafe global::LcUResourceSectionHandle* nwiXPtr() { return (global::LcUResourceSectionHandle*)m_nwi_ptr; }
		protected unsafe global::LcUResourceSectionHandle* NativePtr { get { return nwiXPtr(); } }

        void nwiCleanup_DoesNotOwn() {
            wrapper_cleanup(false);
        }

        void nwiCleanup_Own() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {throw (new LorravexException("Internal error: !LcUResourceSectionHandle should be supressed for eDOES_NOT_OWN"));}
            wrapper_cleanup(true);
        }

        /// <summary>
        /// Explicit disposal cleans up as a non-owner. Only the finalizer path runs the owning
        /// cleanup, which throws for eDOES_NOT_OWN pointers, and base.Dispose runs in every case.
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
