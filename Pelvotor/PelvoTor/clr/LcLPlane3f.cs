/*
 * Wraps a native 32-byte plane that the default constructor allocates and the wrapper then owns.
 * Its accessors read or change the distance in place through NativePtr. nwiCreator turns a raw
 * native pointer into a wrapper by looking up a factory by type name in FactoryDict. Dispose and
 * finalization both go through wrapper cleanup and then base disposal.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
#pragma warning disable 1591
    /// <summary>
    /// Wraps a native plane of 32 bytes; the distance is the double at byte offset 24.
    /// </summary>
    public partial class LcLPlane3f : NWBase
    {
        // Constructors, destructor.
        #region Constructors, destructor
        public LcLPlane3f()
            : base(null) 
        {
            // nwi_ok_ is set only after ownership is recorded, so any exception before that makes
            // the finally dispose the partly built base.
            bool nwi_ok_ = false;
            try {
            
            unsafe {
                // Memory is not initialised, so the distance holds no defined value until
                // SetDistance is called.
                global::LcLPlane3f* nwi_ptr_out_ = (global::LcLPlane3f*)Module1.@new(32/* sizeof(LcLPlane3f) */);
                // This flag guards the raw block: if anything throws before it is set, the inner
                // finally deletes the allocation, since no wrapper owns it yet.
                bool nwi_expand_ok_ = false;
                global::LcLPlane3f* tramp_final__out_ix__0_;
                try {
                tramp_final__out_ix__0_ = nwi_ptr_out_;
                nwi_expand_ok_ = true;
                }
                finally { if(!nwi_expand_ok_) unsafe {  Module1.delete(nwi_ptr_out_); } }
                // eOWN gives the block to the wrapper, so disposing the wrapper now releases it,
                // and no object manager is attached.
                base.nwiInit(tramp_final__out_ix__0_, NWInit.EPtrType.eOWN, null);
            }
            nwi_ok_ = true;
            }
            finally { if (!nwi_ok_) base.Dispose(true); }
        }
        #endregion

        // More Constructors.
        #region More Constructors
        public LcLPlane3f(ValueType init) : base(init) {}
        /// <summary>
        /// No native memory is allocated on this path; the init value handed in already describes
        /// the pointer, its ownership kind and its manager.
        /// </summary>
        public static NWBase nwiFactory(ValueType init) 
        {
            return new LcLPlane3f(init);
        }
        #endregion

        #region Member Functions
        //------
        public unsafe double GetDistance()
        {
            nwiRuntimeChecks(/* is_const */false);
            // Reads directly at offset 24; the native layout must match.
            return *(double *)( (byte*)this.NativePtr + 24 );
        }
        //------
        public override bool Equals(object obj)
        {
            return false; 
        }
        //------
        public unsafe void SetDistance(double distance)
        {
            nwiRuntimeChecks(/* is_const */false);
            *(double *)( (byte*)this.NativePtr + 24 ) = distance;
            // Keeps the wrapper reachable until the write completes, so finalization cannot
            // release the block during it.
            GC.KeepAlive(this);
        }
        //------
        public unsafe void Offset(double d)
        {
            nwiRuntimeChecks(/* is_const */false);
            // The native pointer is taken once, and both the read and the write of the distance go
            // through it.
            global::LcLPlane3f* tramp_ctx_ix__2_ = ((global::LcLPlane3f*)this.NativePtr);
            // Moves the plane by adding d to its distance; e.g. distance 5, d = -2 gives 3.
            double rhs__value = d; double* lhs__where = (double *)((double *)((byte*)tramp_ctx_ix__2_+24));
            *lhs__where = *lhs__where + rhs__value;
            GC.KeepAlive(this);
        }
        #endregion

        #region Static Member Functions
        //------
        public static unsafe LcLPlane3f nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            // derivation code
            NWBase tramp_nwi_ptr_from_der_ix_3_;
            { global::LcLPlane3f* ptr_derft_ptr = (global::LcLPlane3f*)ptr_in.ToPointer();
            if(ptr_derft_ptr == null) return null;
            // The derived type name is tried before the base name.
            string ptr_der_nms = "PelvoTor.clr."+(new string(Module1.cxb(ptr_derft_ptr, ptr_name+2)));
            // Both names drop the first two characters at ptr_name and add the namespace prefix;
            // only the derived name goes through Module1.cxb with the native object.
            string ptr_base_nms="PelvoTor.clr."+(new string(ptr_name+2));
            switch(ptr_type)
            {
                case NWInit.EPtrType.eDOES_NOT_OWN: break;
                case NWInit.EPtrType.eREF: break;
                // Only eDOES_NOT_OWN and eREF keep the manager.
                default: manager = null; break;
            }
             // The same init value, holding the pointer, its ownership kind and the manager left
             // by the switch, goes to whichever factory answers.
             NWInit ptr_nwi_ctor_param_;
            ptr_nwi_ctor_param_.m_nwi_ptr = ptr_derft_ptr;
            ptr_nwi_ctor_param_.m_nwi_ptr_type = ptr_type;
            ptr_nwi_ctor_param_.m_nwi_manager = manager;
            tramp_nwi_ptr_from_der_ix_3_ = FactoryDict.Factory(ptr_der_nms, ptr_nwi_ctor_param_);
            if(tramp_nwi_ptr_from_der_ix_3_ == null)
            {
                tramp_nwi_ptr_from_der_ix_3_ = FactoryDict.Factory(ptr_base_nms, ptr_nwi_ctor_param_);
            }
            // When neither name has a factory, the caller gets null rather than an exception.
            if(tramp_nwi_ptr_from_der_ix_3_ == null) return null;
            }
            // The cast throws if the factory returned a wrapper of an unrelated type.
            return (LcLPlane3f)tramp_nwi_ptr_from_der_ix_3_;
        }
        #endregion

        // member overrides, etc.
        #region Member Overrides
        //------
        public override void nwAssign(object obj) 
        {
        }
        //------
        public override object nwCopy() 
        {
            // Copy is not supported: always returns null.
            return null;
        }
        //------
        public override string nwType()
        {
            // Returns this fixed name even when nwiCreator returned a more derived wrapper.
            return "LcLPlane3f";
        }
        //------
        protected unsafe global::LcLPlane3f* nwiXPtr() 
        {
            // Reinterprets the base's stored pointer as this native type; it is null once nothing
            // is wrapped.
            return (global::LcLPlane3f*) m_nwi_ptr;
        }
        //------
        unsafe protected global::LcLPlane3f* NativePtr 
        {
            get
            {
                return nwiXPtr();
            }
        }
        //------
        private void CleanupOnDispose() {
            // false marks the dispose path; the finalizer path passes true.
            base.wrapper_cleanup(false);
        }
        //------
        private void CleanupOnFinalize() {
            // A non-owned wrapper must not be finalized; doing so throws.
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) throw new LorravexException("Internal error: !LcLPlane3f should be supressed for eDOES_NOT_OWN");
            // Reached only for owned or reference pointers, after the check above has ruled out a
            // non-owned one.
            base.wrapper_cleanup(true);
        }
        //------
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Base cleanup runs in finally whether wrapper cleanup succeeds or throws.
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
