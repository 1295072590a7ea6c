/*
 * Wraps the native security service. It exposes static initialise, terminate and status calls,
 * plus a per-module Check that marshals the module name to unmanaged ANSI memory for the duration
 * of the call. Like the other wrappers, its nwiCreator maps a raw native pointer to a registered
 * managed wrapper. It tries a name obtained through Module1.cxb first and falls back to the
 * trimmed type name. The nested Status enum lists explicitly numbered result codes. Disposal
 * cleans up directly on explicit Dispose and checks ownership on finalization.
 */
using static NativeMethods;
namespace PelvoTor.clr {

    // <summary>
    // !SECURITY: Service provider for various authorisation components
    // </summary>

    public partial class LcOpSecurity : NWBase {
        public LcOpSecurity(System.ValueType init) : base (init) {}

        public static NWBase nwiFactory(System.ValueType init) { return (NWBase) new LcOpSecurity(init); }

        /// <summary>
        /// Static and forwarded directly to native code.
        /// </summary>
        public static void Initialise()
        {
            unsafe
            {
            wrapper_security_LcOpSecurity_Initialise();
            }
        }

        /// <summary>
        /// Static counterpart to Initialise, forwarded to native code.
        /// </summary>
        public static void Terminate()
        {
            unsafe
            {
            wrapper_security_LcOpSecurity_Terminate();
            }
        }

        /// <summary>
        /// The native int result is mapped so that any non-zero value means initialised.
        /// </summary>
        public static bool IsInitialised()
        {
            unsafe
            {
            return 0 != wrapper_security_LcOpSecurity_IsInitialised();
            }
        }

        /// <summary>
        /// Returns true when the native check reports non-zero for p_module_name. A null name is
        /// marshalled as a zero pointer.
        /// </summary>
        public static bool Check(string p_module_name)
        {
            unsafe
            {
                // The module name is copied into unmanaged ANSI memory because the native call
                // takes a char pointer.
                sbyte* local0 = (sbyte*) System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(p_module_name).ToPointer();
                { bool _temp0; try {
                         { _temp0 = 0 != wrapper_security_LcOpSecurity_Check(local0); };
                } finally {
                {
                     // The copy is freed in the finally, so it is released even when the native
                     // check throws.
                     System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr) local0);
                }
                }

                return _temp0; }
            }
        }

        /// <summary>
        /// A null native pointer yields null immediately.
        /// </summary>
        public static unsafe LcOpSecurity nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            global::LcOpSecurity* ptr =  (global::LcOpSecurity *) ptr_in.ToPointer();
            if (ptr == null) { return (LcOpSecurity) null; };
            // The manager survives only for eDOES_NOT_OWN and eREF pointers. For other types it is
            // replaced with null.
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
            // The first candidate combines the prefix with the string Module1.cxb returns for the
            // pointer and ptr_name after its first two bytes. The fallback uses that trimmed
            // ptr_name directly. For example, a trimmed name "LcOpSecurity" gives
            // "PelvoTor.clr.LcOpSecurity".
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
            // The fallback is tried only when the first lookup gives null. Null is returned if
            // neither produces a wrapper.
            result = FactoryDict.Factory(reorder, init);
            if (result == null)
            {
                result = FactoryDict.Factory(base_name, init);
            }
            if (result == null)
            {
                return (LcOpSecurity) null;
            }
            return (LcOpSecurity)result;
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
        public override string nwType() { return "LcOpSecurity"; }
        protected unsafe global::LcOpSecurity * nwiXPtr()
        {
            return (global::LcOpSecurity *) m_nwi_ptr;
        }
        protected unsafe global::LcOpSecurity * NativePtr { 
            get { return nwiXPtr(); }
        }
        private void ReleaseOnDispose()
        {
            wrapper_cleanup(false);
        }
        /// <summary>
        /// Throws instead of cleaning up for eDOES_NOT_OWN and eREF pointers. Other types reach
        /// wrapper_cleanup(true).
        /// </summary>
        private void ReleaseOnFinalize()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpSecurity should be supressed for eDOES_NOT_OWN");
            }
            if (NWInit.EPtrType.eREF == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpSecurity should be supressed for eREF");
            }
            wrapper_cleanup(true);
        }
        /// <summary>
        /// base.Dispose follows each release path in a finally, so it runs even when release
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
        /// <summary>
        /// Each member's int value is explicit and does not follow declaration order. For example,
        /// eSTATUS_FAILED is 6 although it is listed second, and the values run 0, 2, 3, 5, 6 and
        /// 7. Converting a native int by cast keeps those numbers as they are.
        /// </summary>
        public enum Status : int {
            eSTATUS_OK = 0,
            eSTATUS_FAILED = 6,
            eSTATUS_NO_LICENSE = 5,
            eSTATUS_NONE_SUIT = 7,
            eSTATUS_EXPIRED = 3,
            eSTATUS_NONE_LEFT = 2
        }
    }

    // !End of LcOpSecurity
} // !End of namespace PelvoTor.clr
