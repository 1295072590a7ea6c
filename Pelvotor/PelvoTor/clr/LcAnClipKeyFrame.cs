/*
 * Wraps a native clip key frame and adds nothing to the base key frame except static native
 * initialise, terminate and query calls, plus the typed pointer access and disposal every wrapper
 * here carries.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnClipKeyFrame : LcAnKeyFrame {
        public LcAnClipKeyFrame(ValueType init) : base(init) {
        }
        /// <summary>
        /// Hides the base factory, so creation through this type wraps the init value in an
        /// LcAnClipKeyFrame.
        /// </summary>
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnClipKeyFrame(init);
        }
        public static void Initialise() {
            NativeMethodDefs.Initialise_LcAnClipKeyFrame();
            
        }
        public static void Terminate() {

            NativeMethodDefs.Terminate_LcAnClipKeyFrame();

        }
        public static Boolean IsInitialised() {

            return NativeMethodDefs.LcAnClipKeyFrame_IsInitialised();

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
            return "LcAnClipKeyFrame";
        }
        /// <summary>
        /// Reinterprets the base wrapper's stored pointer as a native clip key frame, without
        /// checking that it really points to one.
        /// </summary>
        protected unsafe new global::LcAnClipKeyFrame* nwiXPtr() {
            return (global::LcAnClipKeyFrame*)(m_nwi_ptr);
        }
        protected unsafe new global::LcAnClipKeyFrame* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnClipKeyFrame should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
        }
        /// <summary>
        /// Explicit disposal and finalization take separate cleanup routes. The finally blocks make
        /// sure the base Dispose still runs with the same flag if that cleanup throws.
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
