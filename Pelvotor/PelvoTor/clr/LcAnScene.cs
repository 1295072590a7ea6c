/*
 * Wraps a native animation scene, a group that adds an optional end time, an infinite switch and
 * checks on whether camera or clip animations can be added. HasEndTime says whether an end time is
 * set, GetEndTime reads it, SetEndTime stores one and ClearEndTime removes it. Int results from
 * native code become booleans by a nonzero test, while the two Can checks already come back as
 * booleans. Setters keep the wrapper alive until their native call finishes.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnScene : LcAnAnimationGroup {
        public LcAnScene(ValueType init) : base(init) {
        }
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnScene(init);
        }
        public static void Initialise() {
            NativeMethodDefs.Initialise_LcAnScene();
            
        }
        public static void Terminate() {

            NativeMethodDefs.Terminate_LcAnScene();

        }
        public static Boolean IsInitialised() {

            return NativeMethodDefs.LcAnScene_IsInitialised();

        }
        public unsafe Boolean HasEndTime() {
            nwiRuntimeChecks(false);
            int return_value = NativeMethodDefs.LcAnScene_HasEndTime(NativePtr);

            Boolean retval = (return_value != 0);

            return retval;

        }
        /// <summary>
        /// Call HasEndTime first; this wrapper passes through whatever native code returns when no
        /// end time is set.
        /// </summary>
        public unsafe Double GetEndTime() {
            nwiRuntimeChecks(false);
            return NativeMethodDefs.LcAnScene_GetEndTime(NativePtr);

        }
        public unsafe Boolean IsInfinite() {
            nwiRuntimeChecks(false);
            int return_value = NativeMethodDefs.LcAnScene_IsInfinite(NativePtr);

            // Any nonzero native value, for example 1 or 4, reads as true.
            Boolean retval = (return_value != 0);

            return retval;

        }
        public unsafe void SetEndTime(Double time) {
            nwiRuntimeChecks(false);
            // The time is forwarded as given, with no check on sign or range.
            NativeMethodDefs.LcAnScene_SetEndTime(NativePtr, time);
            System.GC.KeepAlive(this);

        }
        public unsafe void ClearEndTime() {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnScene_ClearEndTime(NativePtr);
            System.GC.KeepAlive(this);

        }
        public unsafe void SetInfinite(Boolean set) {
            nwiRuntimeChecks(false);
            // True is sent as 1 and false as 0.
            NativeMethodDefs.LcAnScene_SetInfinite(NativePtr, set == true ? 1 : 0);
            System.GC.KeepAlive(this);

        }
        public unsafe Boolean CanAddCameraAnim() {
            nwiRuntimeChecks(false);
            // The native function already returns a boolean, so no int conversion is needed,
            // unlike IsInfinite.
            return NativeMethodDefs.LcAnScene_CanAddCameraAnim(NativePtr);

        }
        public unsafe Boolean CanAddClipAnim() {
            nwiRuntimeChecks(false);
            return NativeMethodDefs.LcAnScene_CanAddClipAnim(NativePtr);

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
            return "LcAnScene";
        }
        protected unsafe new global::LcAnScene* nwiXPtr() {
            return (global::LcAnScene*)(m_nwi_ptr);
        }
        /// <summary>
        /// Hides the group's NativePtr; methods inherited from LcAnAnimationGroup keep using their
        /// own group-typed pointer.
        /// </summary>
        protected unsafe new global::LcAnScene* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            // Non-owning wrappers must not reach the finalizer path, and this throws if one does.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnScene should be supressed for eDOES_NOT_OWN");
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
