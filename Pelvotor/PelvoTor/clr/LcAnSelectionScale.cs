/*
 * Wraps a native selection scale object directly on NWBase and creates the right managed wrapper
 * for a raw native pointer. nwiCreator builds a namespaced class name from the type that native
 * code reports for the object and asks FactoryDict for it. If that fails, it retries with the name
 * taken from ptr_name. Apart from creation, the class holds only typed pointer access and
 * disposal.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnSelectionScale : NWBase {
        public LcAnSelectionScale(ValueType init) : base(init) {
        }
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnSelectionScale(init);
        }
        /// <summary>
        /// A null pointer, or two failed factory lookups, gives null rather than an exception.
        /// </summary>
        public static unsafe LcAnSelectionScale nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
            NWBase return_val;
            global::LcAnSelectionScale * value = (global::LcAnSelectionScale *)ptr_in.ToPointer();
            if (value == null) return null;
            // Any owning pointer type drops the manager, so only eDOES_NOT_OWN and
            // eDOES_NOT_OWN_RTTI wrappers keep one.
            if ((NWInit.EPtrType.eDOES_NOT_OWN != ptr_type) && (NWInit.EPtrType.eDOES_NOT_OWN_RTTI != ptr_type)) {
                manager = null;
            }
            // Both names are read as zero-terminated byte strings, starting two bytes past the
            // start of ptr_name.
            String class_name = new string(NativeMethodDefs.NWCObject_nwiGetNWType((void *)value, ptr_name + 2));
            class_name = "PelvoTor.clr." + class_name;
            String default_class_id = "PelvoTor.clr." + new string(ptr_name + 2);
                // strip the 'NW' (which is 2 chars long) and pre-pend PelvoTor.
            NWInit init = new NWInit((void *)value, ptr_type, manager);
            // The native-reported name is tried first; default_class_id is consulted only when
            // this returns null.
            return_val = FactoryDict.Factory(class_name, init);
            if (return_val == null) {
                return_val = FactoryDict.Factory(default_class_id, init);
                if (return_val == null) return null;
            }
            // This is a checked cast: a factory result of another wrapper type throws
            // InvalidCastException here.
            return (LcAnSelectionScale)return_val;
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
            return "LcAnSelectionScale";
        }
        protected unsafe global::LcAnSelectionScale* nwiXPtr() {
            return (global::LcAnSelectionScale*)(m_nwi_ptr);
        }
        protected unsafe global::LcAnSelectionScale* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnSelectionScale should be supressed for eDOES_NOT_OWN");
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
