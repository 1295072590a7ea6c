/*
 * Wraps a native animation folder, which is a kind of animation group. It inherits the active,
 * looped and ping-pong accessors and adds only static native setup calls, typed pointer access and
 * disposal.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnFolder : LcAnAnimationGroup {
        public LcAnFolder(ValueType init) : base(init) {
        }
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnFolder(init);
        }
        /// <summary>
        /// Forwards to native code with no managed state. LcAnSceneFolder hides this method with
        /// its own, so a call through that type reaches a different native function.
        /// </summary>
        public static void Initialise() {
            NativeMethodDefs.Initialise_LcAnFolder();
            
        }
        public static void Terminate() {

            NativeMethodDefs.Terminate_LcAnFolder();

        }
        public static Boolean IsInitialised() {

            return NativeMethodDefs.LcAnFolder_IsInitialised();

        }
        public override Boolean Equals(object obj) {
            return false;
        }
        public override void nwAssign(object obj) {
            return;
        }
        public override object nwCopy() {
            return null;
        }
        public override string nwType() {
            return "LcAnFolder";
        }
        protected unsafe new global::LcAnFolder* nwiXPtr() {
            return (global::LcAnFolder*)(m_nwi_ptr);
        }
        /// <summary>
        /// Hides the group's NativePtr, so inherited group methods still use the group-typed
        /// pointer while code in this class sees the folder type.
        /// </summary>
        protected unsafe new global::LcAnFolder* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            // On the finalizer path, a wrapper that does not own its native object throws here
            // instead of releasing it.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnFolder should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
        }
        protected override void Dispose(Boolean disposing) {
            if (disposing) {
                try {
                    ctor_cleanup();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                try {
                    dtor_cleanup();
                }
                finally {
                    base.Dispose(false);
                }
            }
        }
    }
}
