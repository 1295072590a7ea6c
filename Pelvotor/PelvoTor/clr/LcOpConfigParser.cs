/*
 * Wraps a native configuration-parser object in a managed class whose lifetime follows the NWBase
 * pointer-type rules. The parameterless constructor creates a new native instance and marks it as
 * owned. The ValueType constructor and nwiFactory wrap whatever object the init value describes.
 * Dispose routes explicit disposal and finalization to different release steps, and base.Dispose
 * runs after either one.
 */
using static NativeMethods;
namespace PelvoTor.clr {

    // <summary>
    // !Configuration file parser
    // </summary>

    public class LcOpConfigParser : LcOpPluginEnum {
        /// <summary>
        /// A null init is passed to the base so the native object can be created here. If nwiInit
        /// throws, base.Dispose(true) runs before the exception is rethrown, so the caller never
        /// receives a half-built wrapper.
        /// </summary>
        public LcOpConfigParser() : base((System.ValueType)null)
        {
            try {
                unsafe
                {
                // eOWN is the pointer type that lets ReleaseOnFinalize reach wrapper_cleanup(true)
                // when the object is finalized without an explicit Dispose.
                nwiInit(wrapper_confparser_LcOpConfigParser_ctor__(), NWInit.EPtrType.eOWN, null);
                }
                } catch {
                base.Dispose(true);
                throw;
            }
        }
        public LcOpConfigParser(System.ValueType init) : base (init) {}

        /// <summary>
        /// Builds a wrapper from an existing init value instead of creating a fresh native parser,
        /// returned as the NWBase base type.
        /// </summary>
        public static NWBase nwiFactory(System.ValueType init) { return (NWBase) new LcOpConfigParser(init); }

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
        public override string nwType() { return "LcOpConfigParser"; }
        protected unsafe global::LcOpConfigParser * nwiXPtr()
        {
            return (global::LcOpConfigParser *) m_nwi_ptr;
        }
        protected unsafe global::LcOpConfigParser * NativePtr { 
            get { return nwiXPtr(); }
        }
        /// <summary>
        /// The explicit-dispose path calls wrapper_cleanup(false) and does not check the pointer
        /// type.
        /// </summary>
        private void ReleaseOnDispose()
        {
            wrapper_cleanup(false);
        }
        /// <summary>
        /// The finalizer path throws LorravexException for eDOES_NOT_OWN and eREF pointers, so only
        /// other pointer types reach wrapper_cleanup(true).
        /// </summary>
        private void ReleaseOnFinalize()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpConfigParser should be supressed for eDOES_NOT_OWN");
            }
            if (NWInit.EPtrType.eREF == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpConfigParser should be supressed for eREF");
            }
            wrapper_cleanup(true);
        }
        /// <summary>
        /// disposing is true for an explicit Dispose and false for finalization. In both branches
        /// base.Dispose sits in a finally, so it runs even when the release step throws, for
        /// example when ReleaseOnFinalize rejects an eREF pointer.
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

    // !End of LcOpConfigParser
} // !End of namespace PelvoTor.clr
