/*
 * Wraps the native plugin database, exposing a static plugin count alongside the shared NWBase
 * lifetime handling. Instances are only built from an existing init value through the constructor
 * or nwiFactory; no constructor here creates a native object. Disposal follows the same two routes
 * as the other wrappers. An explicit Dispose cleans up unconditionally. Finalization first rejects
 * pointers that are not owned.
 */
using static NativeMethods;
namespace PelvoTor.clr {

    // <summary>
    // !OPTIONS: Registry of installed plugins and options sets
    // </summary>

    public partial class LcOpDB : LcOpPluginEnum {
        public LcOpDB(System.ValueType init) : base (init) {}

        public static NWBase nwiFactory(System.ValueType init) { return (NWBase) new LcOpDB(init); }

        /// <summary>
        /// Static, so it needs no wrapper instance or NativePtr. It returns the native count
        /// unchanged, with no range check.
        /// </summary>
        public static int GetNumPlugins()
        {
            unsafe
            {
                return wrapper_db_LcOpDB_GetNumPlugins();
            }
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
        public override string nwType() { return "LcOpDB"; }
        protected unsafe global::LcOpDB * nwiXPtr()
        {
            return (global::LcOpDB *) m_nwi_ptr;
        }
        protected unsafe global::LcOpDB * NativePtr { 
            get { return nwiXPtr(); }
        }
        private void ReleaseOnDispose()
        {
            wrapper_cleanup(false);
        }
        /// <summary>
        /// Throws instead of cleaning up when the pointer is eDOES_NOT_OWN or eREF. Any other type
        /// gets wrapper_cleanup(true).
        /// </summary>
        private void ReleaseOnFinalize()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpDB should be supressed for eDOES_NOT_OWN");
            }
            if (NWInit.EPtrType.eREF == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpDB should be supressed for eREF");
            }
            wrapper_cleanup(true);
        }
        /// <summary>
        /// base.Dispose runs in a finally on both branches, so the base is disposed even if the
        /// release step throws.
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

    // !End of LcOpDB
} // !End of namespace PelvoTor.clr
