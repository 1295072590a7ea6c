/*
 * Wraps a native key frame, the shared base of the camera, clip and selection key frames, which
 * holds a time and an interpolate switch. Reads return the native value, with the interpolate int
 * converted to a boolean. Writes forward the value and keep the wrapper alive through the native
 * call. Disposal follows the same split between explicit and finalizer paths as the other
 * wrappers.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnKeyFrame : LcOpSavedItem {
        public LcAnKeyFrame(ValueType init) : base(init) {
        }
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnKeyFrame(init);
        }
        public unsafe Double GetTime() {
            nwiRuntimeChecks(false);
            // Time is returned as the native double, with no managed conversion.
            return NativeMethodDefs.LcAnKeyFrame_GetTime(NativePtr);

        }
        public unsafe Boolean GetInterpolate() {
            nwiRuntimeChecks(false);
            int return_value = NativeMethodDefs.LcAnKeyFrame_GetInterpolate(NativePtr);

            // Any nonzero native result reads as true.
            Boolean retval = (return_value != 0);

            return retval;

        }
        public unsafe void SetTime(Double time) {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnKeyFrame_SetTime(NativePtr, time);
            System.GC.KeepAlive(this);

        }
        public unsafe void SetInterpolate(Boolean set) {
            nwiRuntimeChecks(false);
            // Sent as 1 for true and 0 for false, which matches the int the native getter returns.
            NativeMethodDefs.LcAnKeyFrame_SetInterpolate(NativePtr, set == true ? 1 : 0);
            System.GC.KeepAlive(this);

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
            return "LcAnKeyFrame";
        }
        protected unsafe global::LcAnKeyFrame* nwiXPtr() {
            return (global::LcAnKeyFrame*)(m_nwi_ptr);
        }
        protected unsafe global::LcAnKeyFrame* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            // Throws on the finalizer path for a non-owning pointer rather than releasing it.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnKeyFrame should be supressed for eDOES_NOT_OWN");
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
