/*
 * Wraps a 136-byte native object, which this class either allocates and owns or receives from
 * nwiCreator, and forwards its two operations, MakeIdentity and Combine, to Module1 routines on
 * that memory. Combine takes an LcLTransform3f and passes its native handle, and
 * LcLTransform3f.Factor fills an instance of this class, so the two classes exchange data only
 * through native pointers. Creating a wrapper from an existing pointer tries the derived type name
 * first and falls back to the base name.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
#pragma warning disable 1591
    public class LcLComponentAffine3f : NWBase
    {
        // Constructors, destructor.
        #region Constructors, destructor
        public LcLComponentAffine3f()
            : base(null) 
        {
            bool nwi_ok_ = false;
            try {
            
            unsafe {
                // If anything throws before nwi_expand_ok_ is set, the block is freed with
                // Module1.delete. Once nwiInit takes it as eOWN the wrapper is responsible for it,
                // and the outer finally disposes the wrapper if nwiInit fails.
                global::LcLComponentAffine3f* tramp_ptr_input_ix__1_ = (global::LcLComponentAffine3f*)Module1.@new(136/* sizeof(LcLComponentAffine3f) */);
                bool nwi_expand_ok_ = false;
                global::LcLComponentAffine3f* tramp_final__out_ix__0_;
                try {
                tramp_final__out_ix__0_ = tramp_ptr_input_ix__1_;
                nwi_expand_ok_ = true;
                }
                finally { if(!nwi_expand_ok_) unsafe {  Module1.delete(tramp_ptr_input_ix__1_); } }
                base.nwiInit(tramp_final__out_ix__0_, NWInit.EPtrType.eOWN, null);
            }
            nwi_ok_ = true;
            }
            finally { if (!nwi_ok_) base.Dispose(true); }
        }
        #endregion

        // More Constructors.
        #region More Constructors
        public LcLComponentAffine3f(ValueType init) : base(init) {}
        public static NWBase nwiFactory(ValueType init) 
        {
            return new LcLComponentAffine3f(init);
        }
        #endregion

        #region Member Functions
        //------
        public unsafe void MakeIdentity()
        {
            nwiRuntimeChecks(/* is_const */false);
            unsafe { Module1.czo(this.NativePtr); }
            // Keeps the wrapper reachable until the native call returns, so it cannot be finalized
            // while only its raw pointer is in use.
            GC.KeepAlive(this);
        }
        //------
        public unsafe void Combine(LcLTransform3f transform)
        {
            nwiRuntimeChecks(/* is_const */false);
            global::LcLComponentAffine3f* tramp_ctx_ix__4_ = ((global::LcLComponentAffine3f*)this.NativePtr);
            global::LcLTransform3f* temp_77777__out_ix__2_;
            global::LcLTransform3f* tramp_final__in_ix__5_;
            { temp_77777__out_ix__2_ = null; if(transform != null) temp_77777__out_ix__2_ = (global::LcLTransform3f*)transform.Handle.ToPointer(); }
            // A null transform is not rejected: it becomes a null native pointer and is passed on
            // to Module1.czr as is.
            tramp_final__in_ix__5_ = temp_77777__out_ix__2_;
            unsafe { Module1.czr(tramp_ctx_ix__4_, tramp_final__in_ix__5_); }
            GC.KeepAlive(this);
        }
        #endregion

        #region Static Member Functions
        //------
        public static unsafe LcLComponentAffine3f nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            // derivation code
            NWBase tramp_nwi_ptr_from_der_ix_6_;
            { global::LcLComponentAffine3f* ptr_derft_ptr = (global::LcLComponentAffine3f*)ptr_in.ToPointer();
            if(ptr_derft_ptr == null) return null;
            // Module1.cxb receives the native object and the name past its first two bytes. Its
            // result, with the namespace prefix, is the first key tried.
            string ptr_der_nms = "PelvoTor.clr."+(new string(Module1.cxb(ptr_derft_ptr, ptr_name+2)));
            string ptr_base_nms="PelvoTor.clr."+(new string(ptr_name+2));
            switch(ptr_type)
            {
                case NWInit.EPtrType.eDOES_NOT_OWN: break;
                case NWInit.EPtrType.eREF: break;
                // Only eDOES_NOT_OWN and eREF keep the caller's manager; every other pointer type
                // builds the wrapper with no manager.
                default: manager = null; break;
            }
             NWInit ptr_nwi_ctor_param_;
            ptr_nwi_ctor_param_.m_nwi_ptr = ptr_derft_ptr;
            ptr_nwi_ctor_param_.m_nwi_ptr_type = ptr_type;
            ptr_nwi_ctor_param_.m_nwi_manager = manager;
            // The derived-name lookup runs first, and ptr_base_nms is used only when it returns
            // null. Null from both makes the method return null.
            tramp_nwi_ptr_from_der_ix_6_ = FactoryDict.Factory(ptr_der_nms, ptr_nwi_ctor_param_);
            if(tramp_nwi_ptr_from_der_ix_6_ == null)
            {
                tramp_nwi_ptr_from_der_ix_6_ = FactoryDict.Factory(ptr_base_nms, ptr_nwi_ctor_param_);
            }
            if(tramp_nwi_ptr_from_der_ix_6_ == null) return null;
            }
            // If FactoryDict returns a wrapper of an unrelated type, this cast throws
            // InvalidCastException.
            return (LcLComponentAffine3f)tramp_nwi_ptr_from_der_ix_6_;
        }
        #endregion

        // member overrides, etc.
        #region Member Overrides
        //------
        public override bool Equals(object obj)
        {
            return false; 
        }
        //------
        public override void nwAssign(object obj) 
        {
        }
        //------
        public override object nwCopy() 
        {
            return null;
        }
        //------
        public override string nwType()
        {
            return "LcLComponentAffine3f";
        }
        //------
        protected unsafe global::LcLComponentAffine3f* nwiXPtr() 
        {
            return (global::LcLComponentAffine3f*) m_nwi_ptr;
        }
        //------
        unsafe protected global::LcLComponentAffine3f* NativePtr 
        {
            get
            {
                return nwiXPtr();
            }
        }
        //------
        private void CleanupOnDispose() {
            base.wrapper_cleanup(false);
        }
        //------
        private void CleanupOnFinalize() {
            // Finalizing with eDOES_NOT_OWN throws LorravexException before cleanup, while
            // Dispose's finally still calls base.Dispose(false).
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) throw new LorravexException("Internal error: !LcLComponentAffine3f should be supressed for eDOES_NOT_OWN");
            base.wrapper_cleanup(true);
        }
        //------
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // In each branch the finally runs the base Dispose even when wrapper_cleanup throws.
            if(disposing) {
            try {
            CleanupOnDispose();
            }
            finally {
            base.Dispose(true);
            }
            }
            else {
            try {
            CleanupOnFinalize();
            }
            finally {
            base.Dispose(false);
            }
            }
        }
        #endregion
    }

#pragma warning restore 1591
}
