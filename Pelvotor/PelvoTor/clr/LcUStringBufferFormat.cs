/*
 * Wraps a native LcUStringBufferFormat that has no operations of its own here, only construction,
 * type lookup and cleanup. FactoryDict registers nwiFactory under
 * "PelvoTor.clr.LcUStringBufferFormat". nwiCreator uses that registration to wrap a native
 * pointer, trying the name returned by the native wrappers_name call before the base name.
 */
using System;
using System.Runtime.InteropServices;
using static NativeMethods;

namespace PelvoTor.clr
{
    public partial class LcUStringBufferFormat : NWBase
	{
		public LcUStringBufferFormat(ValueType init) : base(init) 
		{
		}
		
		public static new NWBase nwiFactory(ValueType init)
		{
			return new LcUStringBufferFormat(init);
		}

        // liber constructor
        public static unsafe LcUStringBufferFormat nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
            NWInit.EPtrType ptr_type, IObjectManager manager) {
            
            NWBase nwobj;
            global::LcUStringBufferFormat* p =  (global::LcUStringBufferFormat*)ptr_in.ToPointer();
            if (null == p) {
                return null;
            }

            // The object manager is kept only for eDOES_NOT_OWN and eREF pointers; any other
            // pointer type gets a wrapper with no manager.
            switch (ptr_type) {
                case NWInit.EPtrType.eDOES_NOT_OWN:
                case NWInit.EPtrType.eREF:
                    break;

                default:
                    manager = null;
                    break;
            }

            const string nspace = "PelvoTor.clr.";
            // ptr_name + 2 skips the first two characters of the native type name, both in the
            // argument to wrappers_name and in the fallback key.
            string clr_ptr_name = new string(__NWUNITS__clrwrappers_LcUStringBufferFormat_wrappers_name(p, ptr_name+2));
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

            // The cast throws InvalidCastException if the registered factory built a type that
            // does not derive from LcUStringBufferFormat.
            return (LcUStringBufferFormat)nwobj;
        }
        
        [return : MarshalAs(UnmanagedType.U1)]
        public override bool Equals(Object obj) { return false; }

        public override void nwAssign(Object obj) {}
        public override Object nwCopy() { return null; }

     	public override String nwType() { return "LcUStringBufferFormat"; }

		protected unsafe global::LcUStringBufferFormat* nwiXPtr() { return (global::LcUStringBufferFormat*)m_nwi_ptr; }
		protected unsafe global::LcUStringBufferFormat* NativePtr { get { return nwiXPtr(); } }

        void nwiCleanup_DoesNotOwn() {
            wrapper_cleanup(false);
        }

        void nwiCleanup_Own() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {throw (new LorravexException("Internal error: !LcUStringBufferFormat should be supressed for eDOES_NOT_OWN"));}
            wrapper_cleanup(true);
        }

        /// <summary>
        /// With disposing true, non-owning cleanup runs. On the finalizer path, owning cleanup runs
        /// and throws for eDOES_NOT_OWN. base.Dispose runs either way through finally.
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
