/*
 * Wraps a native scene folder, a kind of LcAnFolder. It adds only its own static native setup
 * calls, plus the typed pointer and disposal that every wrapper here carries.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnSceneFolder : LcAnFolder {
        public LcAnSceneFolder(ValueType init) : base(init) {
        }
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnSceneFolder(init);
        }
        /// <summary>
        /// Declared new to hide LcAnFolder.Initialise. Static methods are not virtual, so which
        /// native function runs depends on the type named in the call.
        /// </summary>
        public static new void Initialise() {
            NativeMethodDefs.Initialise_LcAnSceneFolder();
            
        }
        public static new void Terminate() {

            NativeMethodDefs.Terminate_LcAnSceneFolder();

        }
        public static new Boolean IsInitialised() {

            return NativeMethodDefs.LcAnSceneFolder_IsInitialised();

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
            return "LcAnSceneFolder";
        }
        /// <summary>
        /// Casts the shared stored pointer to the scene folder type; inherited folder and group
        /// methods keep their own casts.
        /// </summary>
        protected unsafe new global::LcAnSceneFolder* nwiXPtr() {
            return (global::LcAnSceneFolder*)(m_nwi_ptr);
        }
        protected unsafe new global::LcAnSceneFolder* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnSceneFolder should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
        }
        /// <summary>
        /// The finally blocks pass the disposing flag on to LcAnFolder's Dispose, so the parent
        /// chain's cleanup runs even if this level's cleanup throws.
        /// </summary>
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
