/*
 * Wraps a 136-byte native transform whose first int holds a trait bit mask, which managed code
 * reads and writes directly; an LcLMatrix4f at byte offset 8 is read by GetLinear when the
 * projection bit is set. The Is* predicates test only that mask, MakeIdentity resets only the
 * mask, and the constructor sets it to 0, so a new transform reports identity. GetLinear, Factor,
 * Invert, Evaluate and Determinant forward to Module1 routines, passing native pointers of this
 * transform and of argument wrappers such as LcLComponentAffine3f, LcLVec3f, LcLRotation3f and the
 * matrix types. nwiCreator wraps existing pointers through FactoryDict, trying a derived name
 * before the base name.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
#pragma warning disable 1591
    public class LcLTransform3f : NWBase
    {
        /// <summary>
        /// The values are bit flags for the mask at offset 0, and the composites are unions. For
        /// example, eTRAIT_LINEAR_ALL 7 is 1|2|4, eTRAIT_AFFINE 23 is 16|7 and eTRAIT_MATRIX 39 is
        /// 32|7.
        /// </summary>
        public enum Trait {
            eTRAIT_MATRIX                   = 39,
            eTRAIT_AFFINE                   = 23,
            eTRAIT_LINEAR                   = 7,
            eTRAIT_TRANSLATION              = 16,
            eTRAIT_ROTATION                 = 1,
            eTRAIT_UNIFORM_SCALE            = 2,
            eTRAIT_IDENTITY                 = 0,
            /// <summary>
            /// Several names share a value: eTRAIT_PROJ_ALL and eTRAIT_PROJ_PROJ are both 32, and
            /// four names are 0. Enum.ToString on such a value may report any of the aliases.
            /// </summary>
            eTRAIT_PROJ_ALL                 = 32,
            eTRAIT_PROJ_PROJ                = 32,
            eTRAIT_PROJ_IDENTITY            = 0,
            eTRAIT_TRANS_ALL                = 16,
            eTRAIT_TRANS_TRANS              = 16,
            eTRAIT_TRANS_IDENTITY           = 0,
            eTRAIT_LINEAR_ALL               = 7,
            eTRAIT_LINEAR_LINEAR            = 4,
            eTRAIT_LINEAR_UNIFORM           = 2,
            eTRAIT_LINEAR_ROTATION          = 1,
            eTRAIT_LINEAR_IDENTITY          = 0,
        }

        // Constructors, destructor.
        #region Constructors, destructor
        public LcLTransform3f()
            : base(null) 
        {
            bool nwi_ok_ = false;
            try {
            
            unsafe {
                // The block is freed with Module1.delete if anything throws before nwi_expand_ok_
                // is set, and the outer finally disposes the wrapper if nwiInit fails.
                global::LcLTransform3f* nwi_ptr_out_ = (global::LcLTransform3f*)Module1.@new(136/* sizeof(LcLTransform3f) */);
                bool nwi_expand_ok_ = false;
                global::LcLTransform3f* tramp_final__out_ix__3_;
                try {
                // Only the trait int is written, to 0 (eTRAIT_IDENTITY), so a new transform
                // answers IsIdentity true. The null check skips the write if the allocation
                // returned null.
                if(nwi_ptr_out_ != null) *(int *)( nwi_ptr_out_ ) = 0;
                tramp_final__out_ix__3_ = nwi_ptr_out_;
                nwi_expand_ok_ = true;
                }
                finally { if(!nwi_expand_ok_) unsafe {  Module1.delete(nwi_ptr_out_); } }
                base.nwiInit(tramp_final__out_ix__3_, NWInit.EPtrType.eOWN, null);
            }
            nwi_ok_ = true;
            }
            finally { if (!nwi_ok_) base.Dispose(true); }
        }
        #endregion

        // More Constructors.
        #region More Constructors
        public LcLTransform3f(ValueType init) : base(init) {}
        /// <summary>
        /// Wraps an existing init value through the ValueType constructor; no native memory is
        /// allocated here.
        /// </summary>
        public static NWBase nwiFactory(ValueType init) 
        {
            return new LcLTransform3f(init);
        }
        #endregion

        #region Member Functions
        //------
        public unsafe bool IsIdentity()
        {
            nwiRuntimeChecks(/* is_const */false);
            return *(int *)( NativePtr ) == 0;
        }
        //------
        public unsafe bool IsTranslation()
        {
            nwiRuntimeChecks(/* is_const */false);
            // These four predicates compare for equality with a single value. A combined mask such
            // as 17 (translation plus rotation) is therefore neither IsTranslation nor IsRotation.
            return *(int *)( NativePtr ) == 16;
        }
        //------
        public unsafe bool IsRotation()
        {
            nwiRuntimeChecks(/* is_const */false);
            return *(int *)( NativePtr ) == 1;
        }
        //------
        public unsafe bool IsUniformScale()
        {
            nwiRuntimeChecks(/* is_const */false);
            return *(int *)( NativePtr ) == 2;
        }
        //------
        public unsafe bool IsLinear()
        {
            nwiRuntimeChecks(/* is_const */false);
            // -8 is ~7 in two's complement, so this is true when no bit outside eTRAIT_LINEAR_ALL
            // is set. Mask 5 gives 5 & -8 = 0 (true), while mask 16 gives 16 (false).
            return (*(int *)( NativePtr ) & -8) == 0;
        }
        //------
        public unsafe bool IsAffine()
        {
            nwiRuntimeChecks(/* is_const */false);
            // -24 is ~23 (eTRAIT_AFFINE), so the translation and linear bits are allowed but the
            // projection bit is not. 17 & -24 = 0 (true), while 32 & -24 = 32 (false).
            return (*(int *)( NativePtr ) & -24) == 0;
        }
        //------
        public unsafe bool IsVecTransformed()
        {
            nwiRuntimeChecks(/* is_const */false);
            // -17 is ~16, so any set bit other than translation counts. Masks 0 and 16 give false,
            // 17 leaves 1 and gives true, and 32 gives true.
            return (*(int *)( NativePtr ) & -17) != 0;
        }
        //------
        public unsafe void GetLinear(LcLMatrix3f m)
        {
            nwiRuntimeChecks(/* is_const */false);
            global::LcLMatrix3f* temp_77777__out_ix__1_;
            global::LcLTransform3f* tramp_ctx_ix__17_ = ((global::LcLTransform3f*)this.NativePtr);
            global::LcLMatrix3f* tramp_final__in_ix__18_;
            { temp_77777__out_ix__1_ = null; if(m != null) temp_77777__out_ix__1_ = (global::LcLMatrix3f*)m.Handle.ToPointer(); }
            // A null m is not rejected; it reaches the native call as a null destination pointer.
            tramp_final__in_ix__18_ = temp_77777__out_ix__1_;
            // With the projection bit (32) set, the LcLMatrix4f stored at byte offset 8 and the
            // destination go to Module1.czd. Otherwise the destination and Module1.cwy's result
            // for this transform go to Module1.cul.
            if((*(int *)( tramp_ctx_ix__17_ ) & 32) != 0) unsafe { Module1.czd((global::LcLMatrix4f*)((byte*)tramp_ctx_ix__17_ + 8), tramp_final__in_ix__18_); } else unsafe { Module1.cul(tramp_final__in_ix__18_, Module1.cwy(tramp_ctx_ix__17_)); };
            // Keeps the wrapper reachable until the native calls above return, so it cannot be
            // finalized while only its raw pointer is still in use.
            GC.KeepAlive(this);
        }
        //------
        public unsafe void Factor(LcLComponentAffine3f m)
        {
            nwiRuntimeChecks(/* is_const */false);
            global::LcLTransform3f* tramp_ctx_ix__13_ = ((global::LcLTransform3f*)this.NativePtr);
            global::LcLComponentAffine3f* temp_77777__out_ix__6_;
            global::LcLComponentAffine3f* tramp_final__in_ix__14_;
            { temp_77777__out_ix__6_ = null; if(m != null) temp_77777__out_ix__6_ = (global::LcLComponentAffine3f*)m.Handle.ToPointer(); }
            tramp_final__in_ix__14_ = temp_77777__out_ix__6_;
            // The native pointer of m, or null when m is null, is handed to Module1.cdj together
            // with this transform.
            unsafe { Module1.cdj(tramp_ctx_ix__13_, tramp_final__in_ix__14_); }
            GC.KeepAlive(this);
        }
        //------
        public unsafe void Factor(LcLVec3f s, LcLRotation3f so, LcLRotation3f r, LcLVec3f t)
        {
            nwiRuntimeChecks(/* is_const */false);
            global::LcLTransform3f* tramp_ctx_ix__19_ = ((global::LcLTransform3f*)this.NativePtr);
            global::LcLVec3f* temp_77777__out_ix__6_;
            global::LcLRotation3f* temp_77777__out_ix__7_;
            global::LcLRotation3f* temp_77777__out_ix__8_;
            global::LcLVec3f* temp_77777__out_ix__9_;
            global::LcLVec3f* tramp_final__in_ix__20_;
            global::LcLRotation3f* tramp_final__in_ix__21_;
            global::LcLRotation3f* tramp_final__in_ix__22_;
            global::LcLVec3f* tramp_final__in_ix__23_;
            { temp_77777__out_ix__6_ = null; if(s != null) temp_77777__out_ix__6_ = (global::LcLVec3f*)s.Handle.ToPointer(); }
            tramp_final__in_ix__20_ = temp_77777__out_ix__6_;
            { temp_77777__out_ix__7_ = null; if(so != null) temp_77777__out_ix__7_ = (global::LcLRotation3f*)so.Handle.ToPointer(); }
            tramp_final__in_ix__21_ = temp_77777__out_ix__7_;
            { temp_77777__out_ix__8_ = null; if(r != null) temp_77777__out_ix__8_ = (global::LcLRotation3f*)r.Handle.ToPointer(); }
            tramp_final__in_ix__22_ = temp_77777__out_ix__8_;
            { temp_77777__out_ix__9_ = null; if(t != null) temp_77777__out_ix__9_ = (global::LcLVec3f*)t.Handle.ToPointer(); }
            tramp_final__in_ix__23_ = temp_77777__out_ix__9_;
            // s, so, r and t are each converted the same way, with null staying null, and passed
            // to Module1.cdj in that order. The Matrix3f overload below differs only in the types
            // of so and r.
            unsafe { Module1.cdj(tramp_ctx_ix__19_, tramp_final__in_ix__20_, tramp_final__in_ix__21_, tramp_final__in_ix__22_, tramp_final__in_ix__23_); }
            GC.KeepAlive(this);
        }
        //------
        public unsafe void Factor(LcLVec3f s, LcLMatrix3f so, LcLMatrix3f r, LcLVec3f t)
        {
            nwiRuntimeChecks(/* is_const */false);
            global::LcLTransform3f* tramp_ctx_ix__20_ = ((global::LcLTransform3f*)this.NativePtr);
            global::LcLVec3f* temp_77777__out_ix__6_;
            global::LcLMatrix3f* temp_77777__out_ix__7_;
            global::LcLMatrix3f* temp_77777__out_ix__8_;
            global::LcLVec3f* temp_77777__out_ix__9_;
            global::LcLVec3f* tramp_final__in_ix__21_;
            global::LcLMatrix3f* tramp_final__in_ix__22_;
            global::LcLMatrix3f* tramp_final__in_ix__23_;
            global::LcLVec3f* tramp_final__in_ix__24_;
            { temp_77777__out_ix__6_ = null; if(s != null) temp_77777__out_ix__6_ = (global::LcLVec3f*)s.Handle.ToPointer(); }
            tramp_final__in_ix__21_ = temp_77777__out_ix__6_;
            { temp_77777__out_ix__7_ = null; if(so != null) temp_77777__out_ix__7_ = (global::LcLMatrix3f*)so.Handle.ToPointer(); }
            tramp_final__in_ix__22_ = temp_77777__out_ix__7_;
            { temp_77777__out_ix__8_ = null; if(r != null) temp_77777__out_ix__8_ = (global::LcLMatrix3f*)r.Handle.ToPointer(); }
            tramp_final__in_ix__23_ = temp_77777__out_ix__8_;
            { temp_77777__out_ix__9_ = null; if(t != null) temp_77777__out_ix__9_ = (global::LcLVec3f*)t.Handle.ToPointer(); }
            tramp_final__in_ix__24_ = temp_77777__out_ix__9_;
            unsafe { Module1.cdj(tramp_ctx_ix__20_, tramp_final__in_ix__21_, tramp_final__in_ix__22_, tramp_final__in_ix__23_, tramp_final__in_ix__24_); }
            GC.KeepAlive(this);
        }
        //------
        public unsafe void Factor(LcLVec3f s, LcLRotation3f so, LcLRotation3f r, LcLVec3f t, LcLMatrix4f p)
        {
            nwiRuntimeChecks(/* is_const */false);
            global::LcLTransform3f* tramp_ctx_ix__24_ = ((global::LcLTransform3f*)this.NativePtr);
            global::LcLVec3f* temp_77777__out_ix__6_;
            global::LcLRotation3f* temp_77777__out_ix__7_;
            global::LcLRotation3f* temp_77777__out_ix__8_;
            global::LcLVec3f* temp_77777__out_ix__9_;
            global::LcLMatrix4f* temp_77777__out_ix__10_;
            global::LcLVec3f* tramp_final__in_ix__25_;
            global::LcLRotation3f* tramp_final__in_ix__26_;
            global::LcLRotation3f* tramp_final__in_ix__27_;
            global::LcLVec3f* tramp_final__in_ix__28_;
            global::LcLMatrix4f* tramp_final__in_ix__29_;
            { temp_77777__out_ix__6_ = null; if(s != null) temp_77777__out_ix__6_ = (global::LcLVec3f*)s.Handle.ToPointer(); }
            tramp_final__in_ix__25_ = temp_77777__out_ix__6_;
            { temp_77777__out_ix__7_ = null; if(so != null) temp_77777__out_ix__7_ = (global::LcLRotation3f*)so.Handle.ToPointer(); }
            tramp_final__in_ix__26_ = temp_77777__out_ix__7_;
            { temp_77777__out_ix__8_ = null; if(r != null) temp_77777__out_ix__8_ = (global::LcLRotation3f*)r.Handle.ToPointer(); }
            tramp_final__in_ix__27_ = temp_77777__out_ix__8_;
            { temp_77777__out_ix__9_ = null; if(t != null) temp_77777__out_ix__9_ = (global::LcLVec3f*)t.Handle.ToPointer(); }
            tramp_final__in_ix__28_ = temp_77777__out_ix__9_;
            { temp_77777__out_ix__10_ = null; if(p != null) temp_77777__out_ix__10_ = (global::LcLMatrix4f*)p.Handle.ToPointer(); }
            tramp_final__in_ix__29_ = temp_77777__out_ix__10_;
            // p goes to Module1.cwt before Module1.cdj receives the other four, so that call runs
            // first on this transform. A null p is passed on as a null pointer.
            unsafe { Module1.cwt(tramp_ctx_ix__24_, tramp_final__in_ix__29_); }
            unsafe { Module1.cdj(tramp_ctx_ix__24_, tramp_final__in_ix__25_, tramp_final__in_ix__26_, tramp_final__in_ix__27_, tramp_final__in_ix__28_); }
            GC.KeepAlive(this);
        }
        //------
        public unsafe void Factor(LcLVec3f s, LcLMatrix3f so, LcLMatrix3f r, LcLVec3f t, LcLMatrix4f p)
        {
            nwiRuntimeChecks(/* is_const */false);
            global::LcLTransform3f* tramp_ctx_ix__24_ = ((global::LcLTransform3f*)this.NativePtr);
            global::LcLVec3f* temp_77777__out_ix__6_;
            global::LcLMatrix3f* temp_77777__out_ix__7_;
            global::LcLMatrix3f* temp_77777__out_ix__8_;
            global::LcLVec3f* temp_77777__out_ix__9_;
            global::LcLMatrix4f* temp_77777__out_ix__10_;
            global::LcLVec3f* tramp_final__in_ix__25_;
            global::LcLMatrix3f* tramp_final__in_ix__26_;
            global::LcLMatrix3f* tramp_final__in_ix__27_;
            global::LcLVec3f* tramp_final__in_ix__28_;
            global::LcLMatrix4f* tramp_final__in_ix__29_;
            { temp_77777__out_ix__6_ = null; if(s != null) temp_77777__out_ix__6_ = (global::LcLVec3f*)s.Handle.ToPointer(); }
            tramp_final__in_ix__25_ = temp_77777__out_ix__6_;
            { temp_77777__out_ix__7_ = null; if(so != null) temp_77777__out_ix__7_ = (global::LcLMatrix3f*)so.Handle.ToPointer(); }
            tramp_final__in_ix__26_ = temp_77777__out_ix__7_;
            { temp_77777__out_ix__8_ = null; if(r != null) temp_77777__out_ix__8_ = (global::LcLMatrix3f*)r.Handle.ToPointer(); }
            tramp_final__in_ix__27_ = temp_77777__out_ix__8_;
            { temp_77777__out_ix__9_ = null; if(t != null) temp_77777__out_ix__9_ = (global::LcLVec3f*)t.Handle.ToPointer(); }
            tramp_final__in_ix__28_ = temp_77777__out_ix__9_;
            { temp_77777__out_ix__10_ = null; if(p != null) temp_77777__out_ix__10_ = (global::LcLMatrix4f*)p.Handle.ToPointer(); }
            tramp_final__in_ix__29_ = temp_77777__out_ix__10_;
            // Same order as the Rotation3f overload: Module1.cwt with p first, then Module1.cdj
            // with s, so, r and t.
            unsafe { Module1.cwt(tramp_ctx_ix__24_, tramp_final__in_ix__29_); }
            unsafe { Module1.cdj(tramp_ctx_ix__24_, tramp_final__in_ix__25_, tramp_final__in_ix__26_, tramp_final__in_ix__27_, tramp_final__in_ix__28_); }
            GC.KeepAlive(this);
        }
        //------
        public unsafe void Invert()
        {
            nwiRuntimeChecks(/* is_const */false);
            // Module1.cwm receives only this transform's pointer; no new wrapper is created.
            unsafe { Module1.cwm(this.NativePtr); }
            GC.KeepAlive(this);
        }
        //------
        public override bool Equals(object obj)
        {
            // True only when obj is this same instance; distinct wrappers are never equal by Equals.
            return ReferenceEquals(this, obj); 
        }
        //------ TRANSFORM METHODS
        public unsafe void MakeIdentity()
        {
            // Only the trait int is reset, and the bytes from offset 8 on keep their old values.
            // With bit 32 now clear, GetLinear no longer reads the LcLMatrix4f at offset 8.
            nwiRuntimeChecks(/* is_const */false);
            *(int *)( NativePtr ) = 0;
            GC.KeepAlive(this);
        }
        //------
        public unsafe void Evaluate()
        {
            nwiRuntimeChecks(/* is_const */false);
            // Passes Module1.cxe() in the place where Evaluate(double tol) passes the caller's
            // tol; both overloads call Module1.cwq.
            unsafe { Module1.cwq(this.NativePtr, Module1.cxe()); }
            GC.KeepAlive(this);
        }
        //------
        public unsafe void Evaluate(double tol)
        {
            nwiRuntimeChecks(/* is_const */false);
            unsafe { Module1.cwq(this.NativePtr, tol); }
            GC.KeepAlive(this);
        }
        //------
        public unsafe double Determinant()
        {
            nwiRuntimeChecks(/* is_const */false);
            // The value comes straight from Module1.cws each call; the wrapper keeps no cached
            // copy.
            return Module1.cws(this.NativePtr);
        }
        #endregion

        #region Static Member Functions
        //------
        public static unsafe LcLTransform3f nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            // derivation code
            NWBase tramp_nwi_ptr_from_der_ix_1_;
            { global::LcLTransform3f* ptr_derft_ptr = (global::LcLTransform3f*)ptr_in.ToPointer();
            if(ptr_derft_ptr == null) return null;
            // Module1.cxb gets the native object and the name past its first two bytes. Its
            // result, with the namespace prefix, is the first key tried.
            string ptr_der_nms = "PelvoTor.clr."+(new string(Module1.cxb(ptr_derft_ptr, ptr_name+2)));
            string ptr_base_nms="PelvoTor.clr."+(new string(ptr_name+2));
            switch(ptr_type)
            {
                case NWInit.EPtrType.eDOES_NOT_OWN: break;
                case NWInit.EPtrType.eREF: break;
                // Only eDOES_NOT_OWN and eREF keep the caller's manager; every other pointer type
                // clears it.
                default: manager = null; break;
            }
             NWInit ptr_nwi_ctor_param_;
            ptr_nwi_ctor_param_.m_nwi_ptr = ptr_derft_ptr;
            ptr_nwi_ctor_param_.m_nwi_ptr_type = ptr_type;
            ptr_nwi_ctor_param_.m_nwi_manager = manager;
            // The derived name is tried first, then ptr_base_nms if that yields null. Null from
            // both, or a null input pointer, makes the method return null rather than throw.
            tramp_nwi_ptr_from_der_ix_1_ = FactoryDict.Factory(ptr_der_nms, ptr_nwi_ctor_param_);
            if(tramp_nwi_ptr_from_der_ix_1_ == null)
            {
                tramp_nwi_ptr_from_der_ix_1_ = FactoryDict.Factory(ptr_base_nms, ptr_nwi_ctor_param_);
            }
            if(tramp_nwi_ptr_from_der_ix_1_ == null) return null;
            }
            // If FactoryDict returns a wrapper of an unrelated type, this cast throws
            // InvalidCastException.
            return (LcLTransform3f)tramp_nwi_ptr_from_der_ix_1_;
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
            return null;
        }
        //------
        public override string nwType()
        {
            return "LcLTransform3f";
        }
        //------
        protected unsafe global::LcLTransform3f* nwiXPtr() 
        {
            // m_nwi_ptr is the pointer stored by the base class. NativePtr only casts it, so every
            // raw read and write in this class goes through this cast.
            return (global::LcLTransform3f*) m_nwi_ptr;
        }
        //------
        unsafe protected global::LcLTransform3f* NativePtr 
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
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) throw new LorravexException("Internal error: !LcLTransform3f should be supressed for eDOES_NOT_OWN");
            base.wrapper_cleanup(true);
        }
        //------
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Disposal runs wrapper_cleanup(false) and finalization runs wrapper_cleanup(true).
            // Each branch's finally runs the base Dispose even when the cleanup throws.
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
