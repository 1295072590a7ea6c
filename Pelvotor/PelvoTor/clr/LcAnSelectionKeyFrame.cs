/*
 * Wraps a native selection key frame, a key frame that can carry translation, rotation, scale,
 * color and opacity parts. GetElementsUsed returns an unsigned value from native code, and each
 * Clear call removes one part through its own native function. Each clear keeps the wrapper alive
 * until its native call ends.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnSelectionKeyFrame : LcAnKeyFrame {
        public LcAnSelectionKeyFrame(ValueType init) : base(init) {
        }
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnSelectionKeyFrame(init);
        }
        /// <summary>
        /// Each part is one bit, so parts combine by OR. Translation and color alone give 1 | 8 =
        /// 9, and eELEM_ALL is 1 + 2 + 4 + 8 + 16 = 31, with every part set.
        /// </summary>
        public enum Elements {
            eELEM_ALL = 31,
            eELEM_OPACITY = 16,
            eELEM_COLOR = 8,
            eELEM_SCALE = 4,
            eELEM_ROTATE = 2,
            eELEM_TRANSLATE = 1,
        }
        public static void Initialise() {
            NativeMethodDefs.Initialise_LcAnSelectionKeyFrame();
            
        }
        public static void Terminate() {

            NativeMethodDefs.Terminate_LcAnSelectionKeyFrame();

        }
        public static Boolean IsInitialised() {

            return NativeMethodDefs.LcAnSelectionKeyFrame_IsInitialised();

        }
        public unsafe UInt32 GetElementsUsed() {
            nwiRuntimeChecks(false);
            // Returned unchanged as a UInt32; the managed side does not map it onto Elements.
            return NativeMethodDefs.LcAnSelectionKeyFrame_GetElementsUsed(NativePtr);

        }
        public unsafe void ClearTranslation() {
            nwiRuntimeChecks(false);
            // No mask is cached on the managed side, so the next GetElementsUsed call reads native
            // state again.
            NativeMethodDefs.LcAnSelectionKeyFrame_ClearTranslation(NativePtr);
            System.GC.KeepAlive(this);

        }
        public unsafe void ClearRotation() {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnSelectionKeyFrame_ClearRotation(NativePtr);
            System.GC.KeepAlive(this);

        }
        public unsafe void ClearScale() {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnSelectionKeyFrame_ClearScale(NativePtr);
            System.GC.KeepAlive(this);

        }
        public unsafe void ClearColor() {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnSelectionKeyFrame_ClearColor(NativePtr);
            System.GC.KeepAlive(this);

        }
        public unsafe void ClearOpacity() {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnSelectionKeyFrame_ClearOpacity(NativePtr);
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
            return "LcAnSelectionKeyFrame";
        }
        /// <summary>
        /// Hides LcAnKeyFrame.nwiXPtr; the inherited time and interpolate methods keep using the
        /// key-frame-typed pointer.
        /// </summary>
        protected unsafe new global::LcAnSelectionKeyFrame* nwiXPtr() {
            return (global::LcAnSelectionKeyFrame*)(m_nwi_ptr);
        }
        protected unsafe new global::LcAnSelectionKeyFrame* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnSelectionKeyFrame should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
        }
        /// <summary>
        /// Explicit disposal goes through ctor_cleanup and finalization through the ownership check
        /// in dtor_cleanup. Either way, the base Dispose runs in the finally block.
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
