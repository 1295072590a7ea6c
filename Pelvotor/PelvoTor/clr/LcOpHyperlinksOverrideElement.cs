/*
 * Wraps the native cell-hyperlinks override option, a path-dictionary element. It adds two static
 * lookups that turn native C strings into managed strings. Instances come only from an existing
 * init value. Disposal uses the shared pattern: cleanup without checks on explicit Dispose, and a
 * pointer-type check before cleanup on finalization.
 */
using static NativeMethods;
namespace PelvoTor.clr {

    // <summary>
    // !Cell Hyperlinks override option
    // </summary>

    public class LcOpHyperlinksOverrideElement : LcOpPathDictElement {
        public LcOpHyperlinksOverrideElement(System.ValueType init) : base (init) {}

        public static NWBase nwiFactory(System.ValueType init) { return (NWBase) new LcOpHyperlinksOverrideElement(init); }

        /// <summary>
        /// The native call returns an address that holds a char pointer. That address is
        /// dereferenced once, and the string is built from the null-terminated bytes it points at,
        /// so no managed memory has to be freed.
        /// </summary>
        public static string GetClassName()
        {
            unsafe
            {
                return new string(*(sbyte**) (void*) wrapper_hyperlinks_GetClassName());
            }
        }

        /// <summary>
        /// Unlike GetClassName, the char pointer is read from four bytes past the returned address
        /// before the string is built. Changing the offset changes which pointer is dereferenced.
        /// </summary>
        public static string GetClassUserName()
        {
            unsafe
            {
                return new string(*(sbyte**) ((sbyte*) wrapper_hyperlinks_GetClassUserName() + 4));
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
        public override string nwType() { return "LcOpHyperlinksOverrideElement"; }
        protected unsafe global::LcOpHyperlinksOverrideElement * nwiXPtr()
        {
            return (global::LcOpHyperlinksOverrideElement *) m_nwi_ptr;
        }
        protected unsafe global::LcOpHyperlinksOverrideElement * NativePtr { 
            get { return nwiXPtr(); }
        }
        private void ReleaseOnDispose()
        {
            wrapper_cleanup(false);
        }
        /// <summary>
        /// Rejects eDOES_NOT_OWN and eREF pointers with LorravexException. Any other type is
        /// released with wrapper_cleanup(true).
        /// </summary>
        private void ReleaseOnFinalize()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpHyperlinksOverrideElement should be supressed for eDOES_NOT_OWN");
            }
            if (NWInit.EPtrType.eREF == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpHyperlinksOverrideElement should be supressed for eREF");
            }
            wrapper_cleanup(true);
        }
        /// <summary>
        /// base.Dispose is placed in a finally on both branches, so it runs even when the release
        /// step throws.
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

    // !End of LcOpHyperlinksOverrideElement
} // !End of namespace PelvoTor.clr
