/*
 * Wraps the native base path-dictionary element, which more specific elements such as the
 * hyperlinks override element derive from. It has no constructor that creates a native object. The
 * ValueType constructor and nwiFactory adopt an object described by init. Its own release methods
 * are private and run from its Dispose override. An explicit Dispose cleans up without checks.
 * Finalization first rejects eDOES_NOT_OWN and eREF pointers.
 */
namespace PelvoTor.clr {

    // <summary>
    // !Base path dictionary element
    // </summary>

    public class LcOpPathDictElement : LcOpDeltaElement {
        public LcOpPathDictElement(System.ValueType init) : base (init) {}

        /// <summary>
        /// Returns a wrapper for the object in init, typed as NWBase.
        /// </summary>
        public static NWBase nwiFactory(System.ValueType init) { return (NWBase) new LcOpPathDictElement(init); }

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
        public override string nwType() { return "LcOpPathDictElement"; }
        protected unsafe global::LcOpPathDictElement * nwiXPtr()
        {
            return (global::LcOpPathDictElement *) m_nwi_ptr;
        }
        protected unsafe global::LcOpPathDictElement * NativePtr { 
            get { return nwiXPtr(); }
        }
        private void ReleaseOnDispose()
        {
            wrapper_cleanup(false);
        }
        /// <summary>
        /// Throws LorravexException when finalizing a pointer that is not owned or is only
        /// referenced. Other types call wrapper_cleanup(true).
        /// </summary>
        private void ReleaseOnFinalize()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpPathDictElement should be supressed for eDOES_NOT_OWN");
            }
            if (NWInit.EPtrType.eREF == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpPathDictElement should be supressed for eREF");
            }
            wrapper_cleanup(true);
        }
        /// <summary>
        /// In both branches the release step is followed by base.Dispose in a finally, so the base
        /// is disposed even if release throws.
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

    // !End of LcOpPathDictElement
} // !End of namespace PelvoTor.clr
