/*
 * Wraps a native scene plugin object. Beyond lifetime handling, it offers only nwiCreator, which
 * turns a raw native pointer and a type name into the matching registered managed wrapper. The
 * creator trims ptr_name and builds a first candidate from what Module1.cxb returns and a fallback
 * from the trimmed name, both prefixed with "PelvoTor.clr.". It hands each in turn to
 * FactoryDict.Factory with an NWInit holding the pointer, pointer type and manager. Explicit
 * disposal cleans up directly, while finalization first rejects pointers it does not own.
 */
namespace PelvoTor.clr {

    // <summary>
    // !Scene plugin object
    // </summary>

    public class LcOpScenePlugin : NWBase {
        public LcOpScenePlugin(System.ValueType init) : base (init) {}

        public static NWBase nwiFactory(System.ValueType init) { return (NWBase) new LcOpScenePlugin(init); }

        /// <summary>
        /// A null pointer returns null before any string is read from ptr_name.
        /// </summary>
        public static unsafe LcOpScenePlugin nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            global::LcOpScenePlugin* ptr =  (global::LcOpScenePlugin *) ptr_in.ToPointer();
            if (ptr == null) { return (LcOpScenePlugin) null; };
            // The switch keeps the manager for eDOES_NOT_OWN and eREF and clears it for all other
            // pointer types.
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
            // Both candidate names skip the first two bytes of ptr_name. Only the first also goes
            // through Module1.cxb with the native pointer. For a trimmed name "LcOpScenePlugin",
            // the fallback becomes "PelvoTor.clr.LcOpScenePlugin".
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
            // The first candidate wins when it yields a wrapper. Otherwise the fallback is tried,
            // and null is returned if that also yields nothing.
            result = FactoryDict.Factory(reorder, init);
            if (result == null)
            {
                result = FactoryDict.Factory(base_name, init);
            }
            if (result == null)
            {
                return (LcOpScenePlugin) null;
            }
            // The cast throws InvalidCastException if the factory produced a wrapper of an
            // unrelated type.
            return (LcOpScenePlugin)result;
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
        public override string nwType() { return "LcOpScenePlugin"; }
        protected unsafe global::LcOpScenePlugin * nwiXPtr()
        {
            return (global::LcOpScenePlugin *) m_nwi_ptr;
        }
        protected unsafe global::LcOpScenePlugin * NativePtr { 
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
                throw new LorravexException("Internal error: !LcOpScenePlugin should be supressed for eDOES_NOT_OWN");
            }
            if (NWInit.EPtrType.eREF == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpScenePlugin should be supressed for eREF");
            }
            wrapper_cleanup(true);
        }
        /// <summary>
        /// Whichever branch runs, base.Dispose is in a finally, so it runs even if release throws.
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

    // !End of LcOpScenePlugin
} // !End of namespace PelvoTor.clr
