/*
 * Wraps a native camera key frame, adding vertical and horizontal field of view, roll and an
 * optional focal distance to the base key frame. Getters return the native doubles unchanged;
 * setters forward a double and then keep the wrapper alive until the native call ends. The focal
 * distance is optional: HasFocalDistance reports whether one is set, SetFocalDistance stores one
 * and ClearFocalDistance removes it. The static Initialise, Terminate and IsInitialised calls go
 * straight to native functions for this type and touch no instance.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnCameraKeyFrame : LcAnKeyFrame {
        public LcAnCameraKeyFrame(ValueType init) : base(init) {
        }
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnCameraKeyFrame(init);
        }
        public static void Initialise() {
            NativeMethodDefs.Initialise_LcAnCameraKeyFrame();
            
        }
        public static void Terminate() {

            NativeMethodDefs.Terminate_LcAnCameraKeyFrame();

        }
        public static Boolean IsInitialised() {

            return NativeMethodDefs.LcAnCameraKeyFrame_IsInitialised();

        }
        /// <summary>
        /// The value comes straight from native code, with no conversion or unit change on the
        /// managed side.
        /// </summary>
        public unsafe Double GetVFOV() {
            nwiRuntimeChecks(false);
            return NativeMethodDefs.LcAnCameraKeyFrame_GetVFOV(NativePtr);

        }
        public unsafe Double GetHFOV() {
            nwiRuntimeChecks(false);
            return NativeMethodDefs.LcAnCameraKeyFrame_GetHFOV(NativePtr);

        }
        public unsafe Double GetRoll() {
            nwiRuntimeChecks(false);
            return NativeMethodDefs.LcAnCameraKeyFrame_GetRoll(NativePtr);

        }
        /// <summary>
        /// Call HasFocalDistance first, because this wrapper adds no guard and passes through
        /// whatever native code returns when no distance is set.
        /// </summary>
        public unsafe Double GetFocalDistance() {
            nwiRuntimeChecks(false);
            return NativeMethodDefs.LcAnCameraKeyFrame_GetFocalDistance(NativePtr);

        }
        public unsafe Boolean HasFocalDistance() {
            nwiRuntimeChecks(false);
            int return_value = NativeMethodDefs.LcAnCameraKeyFrame_HasFocalDistance(NativePtr);

            // Nonzero means a focal distance is set, so a native value such as 2 maps to true.
            Boolean retval = (return_value != 0);

            return retval;

        }
        /// <summary>
        /// The angle is forwarded as given, with no range or unit check here.
        /// </summary>
        public unsafe void SetVFOV(Double angle) {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnCameraKeyFrame_SetVFOV(NativePtr, angle);
            System.GC.KeepAlive(this);

        }
        public unsafe void SetHFOV(Double angle) {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnCameraKeyFrame_SetHFOV(NativePtr, angle);
            System.GC.KeepAlive(this);

        }
        public unsafe void SetRoll(Double angle) {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnCameraKeyFrame_SetRoll(NativePtr, angle);
            System.GC.KeepAlive(this);

        }
        public unsafe void SetFocalDistance(Double dist) {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnCameraKeyFrame_SetFocalDistance(NativePtr, dist);
            System.GC.KeepAlive(this);

        }
        public unsafe void ClearFocalDistance() {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnCameraKeyFrame_ClearFocalDistance(NativePtr);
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
            return "LcAnCameraKeyFrame";
        }
        /// <summary>
        /// Declared new because LcAnKeyFrame already has nwiXPtr; this version casts the same
        /// stored m_nwi_ptr to the camera key frame type.
        /// </summary>
        protected unsafe new global::LcAnCameraKeyFrame* nwiXPtr() {
            return (global::LcAnCameraKeyFrame*)(m_nwi_ptr);
        }
        protected unsafe new global::LcAnCameraKeyFrame* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            // A non-owning wrapper that reaches the finalizer path throws here instead of being
            // freed.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnCameraKeyFrame should be supressed for eDOES_NOT_OWN");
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
