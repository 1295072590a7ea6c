/*
 * Wraps a native selection rotation object directly on NWBase and builds wrappers for native
 * pointers. nwiCreator asks native code for the object's type name, adds the managed namespace
 * prefix and looks that name up in FactoryDict. If no factory matches, it falls back to a name
 * derived from the pointer's declared type. Beyond creation, the class offers only typed pointer
 * access and disposal.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnSelectionRotate : NWBase {
        public LcAnSelectionRotate(ValueType init) : base(init) {
        }
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnSelectionRotate(init);
        }
        /// <summary>
        /// Returns null for a null pointer, or when neither factory name yields a wrapper.
        /// </summary>
        public static unsafe LcAnSelectionRotate nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
            NWBase return_val;
            global::LcAnSelectionRotate * value = (global::LcAnSelectionRotate *)ptr_in.ToPointer();
            if (value == null) return null;
            // The object manager is kept only for the two non-owning pointer types; for any other
            // type it is set to null before the wrapper is built.
            if ((NWInit.EPtrType.eDOES_NOT_OWN != ptr_type) && (NWInit.EPtrType.eDOES_NOT_OWN_RTTI != ptr_type)) {
                manager = null;
            }
            // new string(sbyte*) reads a zero-terminated byte string, here starting two bytes into
            // ptr_name.
            String class_name = new string(NativeMethodDefs.NWCObject_nwiGetNWType((void *)value, ptr_name + 2));
            class_name = "PelvoTor.clr." + class_name;
            String default_class_id = "PelvoTor.clr." + new string(ptr_name + 2);
                // strip the 'NW' (which is 2 chars long) and pre-pend PelvoTor.
            NWInit init = new NWInit((void *)value, ptr_type, manager);
            // Tries the name reported by native code first; the declared-type name is used only
            // when that lookup yields null.
            return_val = FactoryDict.Factory(class_name, init);
            if (return_val == null) {
                return_val = FactoryDict.Factory(default_class_id, init);
                if (return_val == null) return null;
            }
            // The cast throws InvalidCastException if the factory returned a wrapper that is not
            // an LcAnSelectionRotate.
            return (LcAnSelectionRotate)return_val;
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
            return "LcAnSelectionRotate";
        }
        protected unsafe global::LcAnSelectionRotate* nwiXPtr() {
            return (global::LcAnSelectionRotate*)(m_nwi_ptr);
        }
        protected unsafe global::LcAnSelectionRotate* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnSelectionRotate should be supressed for eDOES_NOT_OWN");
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
