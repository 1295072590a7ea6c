/*
 * Wraps a native reference pointer to an option set. Its static nwiCreator turns a raw native
 * pointer and a type name into the most specific registered managed wrapper. That creator builds
 * two fully qualified candidate names, tries the first, and falls back to the second. It carries
 * the pointer, pointer type and manager in an NWInit value. The parameterless constructor instead
 * creates and owns a new native reference pointer. Disposal follows the shared
 * explicit-versus-finalizer pattern.
 */
using static NativeMethods;
namespace PelvoTor.clr {

    // <summary>
    // !Class LcOpOptionSetRefPtr - Reference pointer to LcOpOptionSet
    // </summary>

    public class LcOpOptionSetRefPtr : NWBase {
        /// <summary>
        /// Creates an owned native object. base.Dispose(true) runs before rethrowing if nwiInit
        /// fails.
        /// </summary>
        public LcOpOptionSetRefPtr() : base((System.ValueType)null)
        {
        try {
                unsafe
                {
                nwiInit(wrapper_LcOpOptionSetRefPtr_LcOpOptionSetRefPtr_ctor_Exp_0_(), NWInit.EPtrType.eOWN, null);
                }
            } catch {
                base.Dispose(true);
                throw;
            }
        }
        public LcOpOptionSetRefPtr(System.ValueType init) : base (init) {}

        public static NWBase nwiFactory(System.ValueType init) { return (NWBase) new LcOpOptionSetRefPtr(init); }

        /// <summary>
        /// A null native pointer short-circuits to null before any name is read.
        /// </summary>
        public static unsafe LcOpOptionSetRefPtr nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            global::LcOpOptionSetRefPtr* ptr =  (global::LcOpOptionSetRefPtr *) ptr_in.ToPointer();
            if (ptr == null) { return (LcOpOptionSetRefPtr) null; };
            // The manager is kept only for eDOES_NOT_OWN and eREF pointers. For any other type it
            // is cleared to null before it goes into init.
            switch (ptr_type)
            {
                case NWInit.EPtrType.eDOES_NOT_OWN:
                    break;
                case NWInit.EPtrType.eREF:
                    break;
                default:
                    manager = (IObjectManager) null;
                    break;
            }
            // The first candidate comes from the string Module1.cxb returns for the native pointer
            // and ptr_name with its first two bytes skipped. The second candidate is that same
            // trimmed ptr_name. For example, a trimmed name "LcOpOptionSetRefPtr" gives the
            // fallback "PelvoTor.clr.LcOpOptionSetRefPtr".
            string type = new string((sbyte *) Module1.cxb((void*) ptr, (sbyte*) ptr_name + 2));
            string reorder = "PelvoTor.clr.";
            reorder = reorder + type;
            string base_name = "PelvoTor.clr.";
            type = new string((sbyte*) ptr_name + 2);
            base_name = base_name + type;

            NWInit init;
            init.m_nwi_ptr = ptr;
            init.m_nwi_ptr_type = ptr_type;
            init.m_nwi_manager = manager;

            NWBase result;
            // The first candidate is tried first, and the second only when the first yields null.
            // When both yield null, the method returns null instead of throwing.
            result = FactoryDict.Factory(reorder, init);
            if (result == null)
            {
                result = FactoryDict.Factory(base_name, init);
            }
            if (result == null)
            {
                return (LcOpOptionSetRefPtr) null;
            }
            // A non-null result of another wrapper type makes this cast throw
            // InvalidCastException.
            return (LcOpOptionSetRefPtr)result;
        }

        public override bool Equals(object obj)
        {
            return false;
        }

        public override void nwAssign(object obj)
        {
        }

        public override object nwCopy()
        {
            return (object) null;
        }
        public override string nwType() { return "LcOpOptionSetRefPtr"; }
        protected unsafe global::LcOpOptionSetRefPtr * nwiXPtr()
        {
            return (global::LcOpOptionSetRefPtr *) m_nwi_ptr;
        }
        protected unsafe global::LcOpOptionSetRefPtr * NativePtr { 
            get { return nwiXPtr(); }
        }
        private void ReleaseOnDispose()
        {
            wrapper_cleanup(false);
        }
        /// <summary>
        /// Throws for eDOES_NOT_OWN and eREF pointers rather than cleaning them up. Any other
        /// pointer type reaches wrapper_cleanup(true).
        /// </summary>
        private void ReleaseOnFinalize()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpOptionSetRefPtr should be supressed for eDOES_NOT_OWN");
            }
            if (NWInit.EPtrType.eREF == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpOptionSetRefPtr should be supressed for eREF");
            }
            wrapper_cleanup(true);
        }
        /// <summary>
        /// base.Dispose runs in a finally on both the explicit and the finalizer branch, so it runs
        /// even when release throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                try {
                    try {
                        ReleaseOnDispose();
                    }
                    finally {
                        base.Dispose(disposing);
                    }
                } finally {}
            else
                try {
                    try {
                        ReleaseOnFinalize();
                    }
                    finally {
                        base.Dispose(disposing);
                    }
                } finally {}
        }
    }

    // !End of LcOpOptionSetRefPtr
} // !End of namespace PelvoTor.clr
