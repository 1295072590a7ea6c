/*
 * Wraps a native animation group in a managed class and exposes its active, looped and ping-pong
 * states as booleans and its raw flag word as an unsigned integer. Each accessor uses the native
 * pointer that the base wrapper holds, which it reaches through NativePtr. Integer results from
 * native code become booleans, and the setters keep the wrapper alive until their native call
 * returns. Dispose splits release into an explicit path and a finalizer path, and the finalizer
 * path throws rather than free a pointer the wrapper does not own.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnAnimationGroup : LcOpGroupItem {
        public LcAnAnimationGroup(ValueType init) : base(init) {
        }
        /// <summary>
        /// Hides the base factory, so creation through this type wraps the init value in an
        /// LcAnAnimationGroup.
        /// </summary>
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnAnimationGroup(init);
        }
        /// <summary>
        /// Each member is a separate bit, so members can be OR-combined; for example, active and
        /// looped together give 1 | 2 = 3.
        /// </summary>
        public enum eAnimFlags {
            eIS_ACTIVE = 1,
            eIS_LOOPED = 2,
            eIS_PINGPONG = 4,
        }
        public unsafe Boolean IsActive() {
            nwiRuntimeChecks(false);
            int return_value = NativeMethodDefs.LcAnAnimationGroup_IsActive(NativePtr);

            // Any nonzero native result counts as true, so a native 2 still gives true.
            Boolean retval = (return_value != 0);

            return retval;

        }
        public unsafe Boolean IsLooped() {
            nwiRuntimeChecks(false);
            int return_value = NativeMethodDefs.LcAnAnimationGroup_IsLooped(NativePtr);

            Boolean retval = (return_value != 0);

            return retval;

        }
        public unsafe Boolean IsPingPong() {
            nwiRuntimeChecks(false);
            int return_value = NativeMethodDefs.LcAnAnimationGroup_IsPingPong(NativePtr);

            Boolean retval = (return_value != 0);

            return retval;

        }
        public unsafe void SetActive(Boolean set) {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnAnimationGroup_SetActive(NativePtr, set == true ? 1 : 0);
            // Keeps this wrapper reachable until the native call has finished, so a finalizer
            // cannot release the native object while it is still in use.
            System.GC.KeepAlive(this);

        }
        public unsafe void SetLooped(Boolean set) {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnAnimationGroup_SetLooped(NativePtr, set == true ? 1 : 0);
            System.GC.KeepAlive(this);

        }
        public unsafe void SetPingPong(Boolean set) {
            nwiRuntimeChecks(false);
            NativeMethodDefs.LcAnAnimationGroup_SetPingPong(NativePtr, set == true ? 1 : 0);
            System.GC.KeepAlive(this);

        }
        public unsafe UInt32 GetFlags() {
            nwiRuntimeChecks(false);
            return NativeMethodDefs.LcAnAnimationGroup_GetFlags(NativePtr);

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
            return "LcAnAnimationGroup";
        }
        protected unsafe global::LcAnAnimationGroup* nwiXPtr() {
            return (global::LcAnAnimationGroup*)(m_nwi_ptr);
        }
        protected unsafe global::LcAnAnimationGroup* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            // This runs only on the finalizer path, which a wrapper marked eDOES_NOT_OWN must
            // never reach, so it throws instead of freeing memory it does not own.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnAnimationGroup should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
        }
        /// <summary>
        /// With disposing true, cleanup goes through ctor_cleanup. From a finalizer, dtor_cleanup
        /// checks ownership first. In both branches the finally block passes the same flag to the
        /// base Dispose, even if the cleanup throws.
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
