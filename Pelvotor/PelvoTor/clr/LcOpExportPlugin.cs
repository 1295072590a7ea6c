/*
 * Wraps a native export plugin and forwards capability checks, a dialog request and the export
 * itself to native wrapper functions on the instance's NativePtr. Each call runs
 * nwiRuntimeChecks(false) first. It then converts the managed Caps enum through int to the native
 * enum. A null LcOpState becomes IntPtr.Zero instead of a handle. Lifetime handling matches the
 * other wrappers: explicit disposal cleans up directly, and finalization refuses pointers it does
 * not own or only references.
 */
using static NativeMethods;
namespace PelvoTor.clr {

    // <summary>
    // !Class LcOpExportPlugin - plugin for exporting files
    // </summary>

    public partial class LcOpExportPlugin : LcOpPlugin {
        public LcOpExportPlugin(System.ValueType init) : base (init) {}

        public static NWBase nwiFactory(System.ValueType init) { return (NWBase) new LcOpExportPlugin(init); }

        /// <summary>
        /// The native result is an int, and any non-zero value maps to true. A null state is passed
        /// as a zero pointer rather than raising a managed exception here.
        /// </summary>
        public bool CanExport(LcOpPluginEnum.Caps reason, LcOpState state)
        {
            nwiRuntimeChecks(false);
            unsafe
            {
            // reason goes through int so the managed and native enums share the same numeric
            // value. For example, a managed member with value 2 arrives natively as 2.
            return 0 != wrapper_exportplugin_LcOpExportPlugin_CanExport(NativePtr, (global::LcOpPluginEnum.Caps) (int)reason, (global::LcOpState*) (/*Constructing from constant null*/null ==  state ? System.IntPtr.Zero : state.Handle) );
            }
        }

        /// <summary>
        /// Uses the same argument conversion as CanExport. A non-zero native result becomes true.
        /// </summary>
        public bool Dialog(LcOpPluginEnum.Caps reason, LcOpState state)
        {
            nwiRuntimeChecks(false);
            unsafe
            {
            return 0 != wrapper_exportplugin_LcOpExportPlugin_Dialog(NativePtr, (global::LcOpPluginEnum.Caps) (int)reason, (global::LcOpState*) (/*Constructing from constant null*/null ==  state ? System.IntPtr.Zero : state.Handle) );
            }
        }

        /// <summary>
        /// Calls the native export without a progress callback. The trailing null fills the native
        /// function's final argument, and the int result is cast directly to ExportStatus.
        /// </summary>
        public LcOpPluginEnum.ExportStatus Export(LcOpPluginEnum.Caps reason, LcOpState state)
        {
            nwiRuntimeChecks(false);
            unsafe
            {
            return (LcOpPluginEnum.ExportStatus) wrapper_exportplugin_LcOpExportPlugin_Export_Exp_0_(NativePtr, (global::LcOpPluginEnum.Caps) (int)reason, (global::LcOpState*) (/*Constructing from constant null*/null ==  state ? System.IntPtr.Zero : state.Handle), null);
            }
        }

        /// <summary>
        /// Same as the two-argument Export, but the progress object's handle is passed. A null cb
        /// becomes IntPtr.Zero, so callers can omit progress without choosing the other overload.
        /// </summary>
        public LcOpPluginEnum.ExportStatus Export(LcOpPluginEnum.Caps reason, LcOpState state, LcOpProgress cb)
        {
            nwiRuntimeChecks(false);
            unsafe
            {
            // The trailing null is the same final argument the overload without cb supplies.
            return (LcOpPluginEnum.ExportStatus) wrapper_exportplugin_LcOpExportPlugin_Export_Exp_1_(NativePtr, (global::LcOpPluginEnum.Caps) (int)reason, (global::LcOpState*) (/*Constructing from constant null*/null ==  state ? System.IntPtr.Zero : state.Handle), (global::LcOpProgress*) (/*Constructing from constant null*/null ==  cb ? System.IntPtr.Zero : cb.Handle), null);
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
        public override string nwType() { return "LcOpExportPlugin"; }
        protected unsafe global::LcOpExportPlugin * nwiXPtr()
        {
            return (global::LcOpExportPlugin *) m_nwi_ptr;
        }
        protected unsafe global::LcOpExportPlugin * NativePtr { 
            get { return nwiXPtr(); }
        }
        private void ReleaseOnDispose()
        {
            wrapper_cleanup(false);
        }
        /// <summary>
        /// Throws for eDOES_NOT_OWN and eREF pointers. Only the remaining types are cleaned up with
        /// wrapper_cleanup(true).
        /// </summary>
        private void ReleaseOnFinalize()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpExportPlugin should be supressed for eDOES_NOT_OWN");
            }
            if (NWInit.EPtrType.eREF == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpExportPlugin should be supressed for eREF");
            }
            wrapper_cleanup(true);
        }
        /// <summary>
        /// An explicit Dispose and finalization take separate release paths. base.Dispose follows
        /// each in a finally, so it still runs if release throws.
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

    // !End of LcOpExportPlugin
} // !End of namespace PelvoTor.clr
