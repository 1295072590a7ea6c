/*
 * Wraps a 48-byte native box of six doubles and reads and writes them directly through NativePtr:
 * the min corner's coordinates sit at byte offsets 0, 8 and 16, and the max corner's at 24, 32 and
 * 40. The min and max properties of both API versions route to GetMin, GetMax, SetMin and SetMax,
 * so every path reaches the same memory. IsEmpty, HasVolume and MakeEmpty work on the coordinates
 * in managed code, while Volume and SurfaceArea are delegated to Module1. A wrapper either comes
 * from the default constructor, which allocates and owns the block, or from nwiCreator, which
 * wraps an existing pointer through FactoryDict.
 */
using System;
using System.Runtime.InteropServices;
using PelvoTor.api;

namespace PelvoTor.clr
{
#pragma warning disable 1591
    public partial class LcLBox3f : NWBase, PelvoTor.api.v0600.IBox3f, PelvoTor.api.v0000.IBox3f
    {
        /// <summary>
        /// The setter casts to LcLPos3f, so assigning any other IPos3f implementation throws
        /// InvalidCastException before the box changes.
        /// </summary>
        PelvoTor.api.v0600.IPos3f PelvoTor.api.v0600.IBox3f.min { get { return this.GetMin(); } set { this.SetMin((LcLPos3f)value); } } 
        PelvoTor.api.v0600.IPos3f PelvoTor.api.v0600.IBox3f.max { get { return this.GetMax(); } set { this.SetMax((LcLPos3f)value); } } 
        PelvoTor.api.v0000.IPos3f PelvoTor.api.v0000.IBox3f.min { get { return this.GetMin(); } set { this.SetMin((LcLPos3f)value); } } 
        PelvoTor.api.v0000.IPos3f PelvoTor.api.v0000.IBox3f.max { get { return this.GetMax(); } set { this.SetMax((LcLPos3f)value); } } 

        // Constructors, destructor.
        #region Constructors, destructor
        public LcLBox3f()
            : base(null) 
        {
            // nwi_ok_ stays false until nwiInit returns, so the outer finally disposes a partly
            // built wrapper. The inner finally frees the block with Module1.delete if anything
            // throws before nwi_expand_ok_ is set.
            bool nwi_ok_ = false;
            try {
            
            unsafe {
                // 48 bytes is six 8-byte doubles. None of them is written here, and MakeEmpty sets
                // all six.
                global::LcLBox3f* nwi_ptr_out_ = (global::LcLBox3f*)Module1.@new(48/* sizeof(LcLBox3f) */);
                bool nwi_expand_ok_ = false;
                global::LcLBox3f* tramp_final__out_ix__1_;
                try {
                tramp_final__out_ix__1_ = nwi_ptr_out_;
                nwi_expand_ok_ = true;
                }
                finally { if(!nwi_expand_ok_) unsafe {  Module1.delete(nwi_ptr_out_); } }
                base.nwiInit(tramp_final__out_ix__1_, NWInit.EPtrType.eOWN, null);
            }
            nwi_ok_ = true;
            }
            finally { if (!nwi_ok_) base.Dispose(true); }
        }
        #endregion

        // More Constructors.
        #region More Constructors
        public LcLBox3f(ValueType init) : base(init) {}
        public static NWBase nwiFactory(ValueType init) 
        {
            return new LcLBox3f(init);
        }
        #endregion

        #region Member Functions
        //------
        public unsafe bool IsEmpty()
        {
            // Only the first coordinate is compared: min at offset 0 against max at offset 24.
            // After MakeEmpty, 1.0 > 0.0 gives true, while a box whose min equals its max gives
            // false.
            nwiRuntimeChecks(/* is_const */false);
            global::LcLBox3f* tramp_ctx_ix__6_ = ((global::LcLBox3f*)this.NativePtr);
            bool RESULT;
            if(*(double *)( tramp_ctx_ix__6_ ) > *(double *)( (byte*)tramp_ctx_ix__6_ + 24 )) RESULT = true; else RESULT = false;
            return RESULT;
        }
        //------
        public unsafe bool HasVolume()
        {
            nwiRuntimeChecks(/* is_const */false);
            global::LcLBox3f* tramp_ctx_ix__10_ = ((global::LcLBox3f*)this.NativePtr);
            bool RESULT;
            // Max must be strictly greater than min on all three axes (offsets 24/0, 32/8, 40/16).
            // A flat box with equal second coordinates fails, and so does the MakeEmpty box, where
            // 0.0 > 1.0 is false.
            if(*(double *)( (byte*)tramp_ctx_ix__10_ + 24 ) > *(double *)( tramp_ctx_ix__10_ ) && *(double *)( (byte*)tramp_ctx_ix__10_ + 32 ) > *(double *)( (byte*)tramp_ctx_ix__10_ + 8 ) && *(double *)( (byte*)tramp_ctx_ix__10_ + 40 ) > *(double *)( (byte*)tramp_ctx_ix__10_ + 16 )) RESULT = true; else RESULT = false;
            return RESULT;
        }
        //------
        public unsafe bool HasSurfaceArea()
        {
            nwiRuntimeChecks(/* is_const */false);
            bool RESULT;
            // Uses the same Module1.czt value that SurfaceArea returns, so this is false exactly
            // when SurfaceArea() would return 0.0.
            if(Module1.czt(this.NativePtr) != 0.0) RESULT = true; else RESULT = false;
            return RESULT;
        }
        //------ BOX METHODS
        public unsafe void MakeEmpty()
        {
            nwiRuntimeChecks(/* is_const */false);
            // The writes below set every min coordinate to 1.0 and every max coordinate to 0.0, so
            // min exceeds max on each axis: IsEmpty then returns true and HasVolume false.
            global::LcLBox3f* tramp_ctx_ix__15_ = ((global::LcLBox3f*)this.NativePtr);
            *(double *)( (byte*)tramp_ctx_ix__15_ + 16 ) = 1.0;
            *(double *)( (byte*)tramp_ctx_ix__15_ + 8 ) = 1.0;
            *(double *)( tramp_ctx_ix__15_ ) = 1.0;
            *(double *)( (byte*)tramp_ctx_ix__15_ + 24 ) = 0.0;
            *(double *)( (byte*)tramp_ctx_ix__15_ + 24 + 16 ) = 0.0;
            *(double *)( (byte*)tramp_ctx_ix__15_ + 24 + 8 ) = 0.0;
            // Keeps the wrapper reachable until the raw writes finish, so it cannot be finalized
            // while only its pointer is still in use.
            GC.KeepAlive(this);
        }
        //------
        public unsafe double Volume()
        {
            nwiRuntimeChecks(/* is_const */false);
            return Module1.czs(this.NativePtr);
        }
        //------
        public unsafe double SurfaceArea()
        {
            nwiRuntimeChecks(/* is_const */false);
            return Module1.czt(this.NativePtr);
        }
        //------
        /// <summary>
        /// The min corner (offset 0) and max corner (offset 24) as points that refer into this box,
        /// so setting their values changes the box.
        /// </summary>
        public unsafe LcLPos3f GetMin()
        {
            nwiRuntimeChecks(/* is_const */false);
            // eDOES_NOT_OWN means the returned point does not own this memory, so its use depends
            // on this box's native block staying alive.
            return new LcLPos3f(new NWInit(this.NativePtr, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
        //------
        public unsafe LcLPos3f GetMax()
        {
            nwiRuntimeChecks(/* is_const */false);
            return new LcLPos3f(new NWInit((byte*)this.NativePtr + 24, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
        //------
        public unsafe void SetMin(LcLPos3f min)
        {
            nwiRuntimeChecks(/* is_const */false);
            double* to = (double*)this.NativePtr;
            // Copies three doubles from min's native memory, so later changes to min do not reach
            // the box. A null min throws NullReferenceException at min.Handle before anything is
            // written.
            double* from = (double*)min.Handle.ToPointer();
            to[0] = from[0]; to[1] = from[1]; to[2] = from[2];
            GC.KeepAlive(this);
        }
        //------
        public unsafe void SetMax(LcLPos3f max)
        {
            nwiRuntimeChecks(/* is_const */false);
            double* to = (double*)((byte*)this.NativePtr + 24);
            double* from = (double*)max.Handle.ToPointer();
            to[0] = from[0]; to[1] = from[1]; to[2] = from[2];
            GC.KeepAlive(this);
        }
        #endregion

        #region Static Member Functions
        //------
        public static unsafe LcLBox3f nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            NWBase tramp_nwi_ptr_from_der_ix_18_;
            { global::LcLBox3f* ptr_derft_ptr = (global::LcLBox3f*)ptr_in.ToPointer();
            if(ptr_derft_ptr == null) return null;
            // new string on an sbyte pointer reads bytes up to the first zero. The first two bytes
            // of ptr_name are skipped and the namespace prefix is added to form the lookup key.
            string ptr_base_nms="PelvoTor.clr."+(new string(ptr_name+2));
            // Only eDOES_NOT_OWN and eREF keep the caller's manager; any other pointer type, such
            // as eOWN, clears it.
            switch(ptr_type)
            {
                case NWInit.EPtrType.eDOES_NOT_OWN: break;
                case NWInit.EPtrType.eREF: break;
                default: manager = null; break;
            }
             NWInit ptr_nwi_ctor_param_;
            ptr_nwi_ctor_param_.m_nwi_ptr = ptr_derft_ptr;
            ptr_nwi_ctor_param_.m_nwi_ptr_type = ptr_type;
            ptr_nwi_ctor_param_.m_nwi_manager = manager;
            // The result starts as null, so the lookup below always uses ptr_base_nms alone, and
            // no derived name is tried for this type.
            tramp_nwi_ptr_from_der_ix_18_ = null;
            if(tramp_nwi_ptr_from_der_ix_18_ == null)
            {
                tramp_nwi_ptr_from_der_ix_18_ = FactoryDict.Factory(ptr_base_nms, ptr_nwi_ctor_param_);
            }
            // A null input pointer or a failed lookup yields null rather than an exception. A
            // factory result of an unrelated type would throw InvalidCastException at the cast
            // below.
            if(tramp_nwi_ptr_from_der_ix_18_ == null) return null;
            }
            return (LcLBox3f)tramp_nwi_ptr_from_der_ix_18_;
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
            return "LcLBox3f";
        }
        //------
        protected unsafe global::LcLBox3f* nwiXPtr() 
        {
            return (global::LcLBox3f*) m_nwi_ptr;
        }
        //------
        unsafe protected global::LcLBox3f* NativePtr 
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
            // Finalizing a non-owning wrapper throws LorravexException before cleanup, but Dispose
            // still runs base.Dispose(false) through its finally.
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) throw new LorravexException("Internal error: !LcLBox3f should be supressed for eDOES_NOT_OWN");
            base.wrapper_cleanup(true);
        }
        //------
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Disposal runs wrapper_cleanup(false) and finalization runs wrapper_cleanup(true). In
            // both branches the finally runs the base Dispose even if the cleanup throws.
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
