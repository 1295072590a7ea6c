/*
 * Wraps a native element that holds saved animation items, and exposes the number of items and a
 * way to build a path to one item. Both calls cast this object's native pointer up to
 * LcOpSavedItemsElement and call that base element's native functions, so the general saved-items
 * code does the work. MakePath turns the managed item and path wrappers into raw native pointers
 * and passes null for a null wrapper.
 */
namespace PelvoTor.clr {
    using System;
    public class LcAnSavedAnimationsElement : LcOpSavedItemsElement {
        public LcAnSavedAnimationsElement(ValueType init) : base(init) {
        }
        public static new NWBase nwiFactory(ValueType init) {
            return new LcAnSavedAnimationsElement(init);
        }
        public static void Initialise() {
            NativeMethodDefs.Initialise_LcAnSavedAnimationsElement();
            
        }
        public static void Terminate() {

            NativeMethodDefs.Terminate_LcAnSavedAnimationsElement();

        }
        public static Boolean IsInitialised() {

            // Unlike the sibling wrappers, the native query here returns an int, so a nonzero
            // result is turned into true.
            int return_value = NativeMethodDefs.LcAnSavedAnimationsElement_IsInitialised();

            Boolean retval = (return_value != 0);

            return retval;

        }
        public unsafe int GetNum() {
            nwiRuntimeChecks(false);
            // The count comes from the base saved-items element function, reached by casting this
            // pointer up to that type.
            return NativeMethodDefs.LcOpSavedItemsElement_GetNum((global::LcOpSavedItemsElement *) NativePtr);

        }
        public unsafe void MakePath(LcOpSavedItem item, LcOpElementItemPath path) {
            nwiRuntimeChecks(false);
            // The element pointer is read once, before the item and path wrappers are converted.
            global::LcAnSavedAnimationsElement * arg_0_p = NativePtr;
            global::LcOpSavedItem * arg_1_var = null;
            if (item != null) { 
                // Takes the wrapper's Handle as an IntPtr and turns it into a typed native
                // pointer; a null item leaves the argument null.
                arg_1_var =  (global::LcOpSavedItem *)((IntPtr)item.Handle).ToPointer();
            }
            global::LcOpElementItemPath * arg_2_var = null;
            if (path != null) { 
                arg_2_var =  (global::LcOpElementItemPath *)((IntPtr)path.Handle).ToPointer();
            }
            // Called with the up-cast element pointer and the item and path pointers, either of
            // which may be null; nothing is returned to the caller.
            NativeMethodDefs.LcOpSavedItemsElement_MakePath((global::LcOpSavedItemsElement *) arg_0_p, arg_1_var, arg_2_var);
            // Keeps this element reachable until the native call ends.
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
            return "LcAnSavedAnimationsElement";
        }
        protected unsafe global::LcAnSavedAnimationsElement* nwiXPtr() {
            return (global::LcAnSavedAnimationsElement*)(m_nwi_ptr);
        }
        protected unsafe global::LcAnSavedAnimationsElement* NativePtr {
            get {
                return nwiXPtr();
            }
        }
        private void ctor_cleanup() {
            wrapper_cleanup(false);
        }
        private void dtor_cleanup() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcAnSavedAnimationsElement should be supressed for eDOES_NOT_OWN");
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
