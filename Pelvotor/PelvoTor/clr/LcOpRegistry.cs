/*
 * Wraps the native options registry, giving static entry points to load, save and apply global
 * options. It also provides nwiCreator, which maps a raw native pointer to the most specific
 * registered managed wrapper. That creator tries a name derived through Module1.cxb and falls back
 * to the trimmed ptr_name, both under the PelvoTor.clr prefix. It passes the pointer, its type and
 * the manager to the factory in an NWInit value. Disposal cleans up directly on explicit Dispose
 * and checks pointer ownership on finalization.
 */
using static NativeMethods;
namespace PelvoTor.clr {

    // <summary>
    // !OPTIONS: Registry of installed plugins and options sets
    // </summary>

    public partial class LcOpRegistry : NWBase {
        public LcOpRegistry(System.ValueType init) : base (init) {}

        public static NWBase nwiFactory(System.ValueType init) { return (NWBase) new LcOpRegistry(init); }

        /// <summary>
        /// Static and forwarded directly to native code, so it needs no registry instance.
        /// </summary>
        public static void LoadGlobalOptions()
        {
            unsafe
            {
            wrapper_registry_LcOpRegistry_LoadGlobalOptions();
            }
        }

        /// <summary>
        /// Static counterpart to LoadGlobalOptions, forwarded to native code.
        /// </summary>
        public static void SaveGlobalOptions()
        {
            unsafe
            {
            wrapper_registry_LcOpRegistry_SaveGlobalOptions();
            }
        }

        /// <summary>
        /// Another static native call. How it must be ordered relative to LoadGlobalOptions is
        /// decided by native code.
        /// </summary>
        public static void InitApplyGlobalOptions()
        {
            unsafe
            {
            wrapper_registry_LcOpRegistry_InitApplyGlobalOptions();
            }
        }

        /// <summary>
        /// Returns null at once for a null native pointer.
        /// </summary>
        public static unsafe LcOpRegistry nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            global::LcOpRegistry* ptr =  (global::LcOpRegistry *) ptr_in.ToPointer();
            if (ptr == null) { return (LcOpRegistry) null; };
            // Only eDOES_NOT_OWN and eREF pointers keep their manager. Every other pointer type
            // passes a null manager to the factory.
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
            // The first name joins "PelvoTor.clr." to the string Module1.cxb returns for the
            // pointer and ptr_name with its first two bytes skipped. The second joins the prefix
            // to that trimmed ptr_name itself. With a trimmed name "LcOpRegistry", the fallback is
            // "PelvoTor.clr.LcOpRegistry".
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
            // The fallback name is tried only when the first lookup yields null. If both yield
            // null, the method returns null.
            result = FactoryDict.Factory(reorder, init);
            if (result == null)
            {
                result = FactoryDict.Factory(base_name, init);
            }
            if (result == null)
            {
                return (LcOpRegistry) null;
            }
            // If the factory returns a wrapper that is not an LcOpRegistry, this cast throws.
            return (LcOpRegistry)result;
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
        public override string nwType() { return "LcOpRegistry"; }
        protected unsafe global::LcOpRegistry * nwiXPtr()
        {
            return (global::LcOpRegistry *) m_nwi_ptr;
        }
        protected unsafe global::LcOpRegistry * NativePtr { 
            get { return nwiXPtr(); }
        }
        private void ReleaseOnDispose()
        {
            wrapper_cleanup(false);
        }
        /// <summary>
        /// Throws for eDOES_NOT_OWN and eREF pointers. All other types are cleaned up with
        /// wrapper_cleanup(true).
        /// </summary>
        private void ReleaseOnFinalize()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpRegistry should be supressed for eDOES_NOT_OWN");
            }
            if (NWInit.EPtrType.eREF == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpRegistry should be supressed for eREF");
            }
            wrapper_cleanup(true);
        }
        /// <summary>
        /// base.Dispose is in a finally on both branches, so it runs even when the release step
        /// throws.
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

    // !End of LcOpRegistry
} // !End of namespace PelvoTor.clr
