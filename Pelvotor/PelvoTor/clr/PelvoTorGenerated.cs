/*
 * Managed wrappers over native animation and key-frame objects. Each class keeps its native
 * pointer in the inherited m_nwi_ptr field, casts it to its own native type through NativePtr, and
 * forwards calls through that pointer, passing other wrappers as their Handle pointers or as null.
 * Objects come into being in one of two ways. A parameterless constructor allocates native memory
 * with wrapoperator_new and registers it as eOWN through nwiInit. Alternatively, nwiCreator picks
 * a wrapper type by name through FactoryDict and hands it an NWInit holding the pointer, the
 * ownership kind and the manager. LcOpSelectionKeyFrame also reads and writes some native fields
 * directly at fixed byte offsets, and every class ends its lifetime through a Dispose(bool)
 * override that calls wrapper_cleanup and then the base Dispose.
 */
using static NativeMethods;
namespace PelvoTor.clr
{
    /// <summary>
    /// Wraps a native block that holds a single LcOpAnimation pointer. Only construction, creation
    /// by name and cleanup are exposed, with no accessor for the pointer held inside.
    /// </summary>
    public unsafe class LcOpAnimationRefPtr : NWBase
    {
        /// <summary>
        /// Allocates room for one pointer, writes null into it, and registers the block with
        /// nwiInit as owned (eOWN) with no manager. Two flags guard the steps: ptrmem_OK frees the
        /// block if an exception escapes before the slot is set up, and nwiInit_OK hands the partly
        /// built wrapper to base.Dispose(true) if anything in the outer try throws.
        /// </summary>
        public LcOpAnimationRefPtr() : base((System.ValueType)null)
        {
            bool nwiInit_OK = false;
            try
            {
                // The size requested is that of a pointer, for example 8 bytes in a 64-bit
                // process, not the size of an LcOpAnimation object.
                global::LcOpAnimationRefPtr* ptr = (global::LcOpAnimationRefPtr*)wrapoperator_new((uint)(sizeof(global::LcOpAnimation*)));
                void* wrapoperator_new_cleanup = null;
                bool ptrmem_OK = false;
                try
                {
                    // The null check keeps the write off a failed allocation. Both branches set
                    // ptrmem_OK, so the finally frees memory only when an exception interrupts one
                    // of them.
                    if ( ptr != null ) {
                       *((global::LcOpAnimation**)ptr) = null ;
                       wrapoperator_new_cleanup = ptr ;
                       ptrmem_OK = true;
                    } else {
                       wrapoperator_new_cleanup = null ;
                       ptrmem_OK = true;
                    }
                }
                finally
                {
                    if ( !ptrmem_OK ) {
                        wrapoperator_delete((void*)ptr) ;
                    }
                }

                // Receives null when wrapoperator_new returned null, because the else branch above
                // leaves the cleanup pointer null.
                nwiInit(wrapoperator_new_cleanup, NWInit.EPtrType.eOWN, null);
                nwiInit_OK = true;
            }
            finally
            {
                // Reached only when allocation, slot setup or nwiInit threw. The exception still
                // propagates after base.Dispose(true) runs.
                if ( !nwiInit_OK ) {
                    base.Dispose(true) ;
                }
            }
        }

        /// <summary>
        /// Wraps an existing init value without allocating anything; nwiFactory goes through this
        /// constructor.
        /// </summary>
        public LcOpAnimationRefPtr(System.ValueType init) : base(init)
        {
        }

        /// <summary>
        /// Has the same static signature as every other wrapper class here, so any of them can be
        /// built from an init value the same way.
        /// </summary>
        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpAnimationRefPtr(init);
        }

        /// <summary>
        /// Turns a raw native pointer into a managed wrapper whose type is chosen by name, not
        /// fixed to this class. Returns null for a null pointer or when neither name lookup yields
        /// a factory result. The final cast throws InvalidCastException if the factory returns some
        /// other NWBase type.
        /// </summary>
        public static unsafe LcOpAnimationRefPtr nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            NWBase ptr_factoryResult;
            string ptr_lookupName;
            string ptr_lookupNameWithoutPrefix;
            string ptr_className;
            global::LcOpAnimationRefPtr* ptr = (global::LcOpAnimationRefPtr*)(ptr_in.ToPointer()) ;
            if ( ptr == null ) {
                return null ;
            }

            // Only eDOES_NOT_OWN and eREF keep the caller's manager; every other ownership kind
            // reaches the factory with a null manager.
            if ( ptr_type == NWInit.EPtrType.eDOES_NOT_OWN || ptr_type == NWInit.EPtrType.eREF ) {
                //do nothing - manager already passed in
            } else {
                manager = null ; // suppress calling manager location methods by class constructors
            }

            // nwiClassName receives the native object and the passed name with its first two
            // characters skipped. For example, a returned class name of LcOpAnimationRefPtr gives
            // the key PelvoTor.clr.LcOpAnimationRefPtr.
            ptr_className = new System.String(nwiClassName((void*)ptr, (ptr_name + 2))) ;
            ptr_lookupName = "PelvoTor.clr." + ptr_className ;
            // Fallback key built from the passed name itself, again with its first two characters
            // skipped.
            ptr_lookupNameWithoutPrefix = "PelvoTor.clr." + new System.String(((ptr_name + 2))) ;
            // Bundles the pointer, the ownership kind and the possibly cleared manager, and the
            // same value is used for both lookups.
            NWInit ptr_init;
            ptr_init.m_nwi_ptr=ptr ;
            ptr_init.m_nwi_ptr_type=ptr_type ;
            ptr_init.m_nwi_manager=manager ;
            // The class-name key is tried first, so when both keys resolve, the name reported for
            // the object wins over the passed name.
            ptr_factoryResult = FactoryDict.Factory(ptr_lookupName, ptr_init);
            if ( ptr_factoryResult == null ) {
                ptr_factoryResult = FactoryDict.Factory(ptr_lookupNameWithoutPrefix, ptr_init);
                if ( ptr_factoryResult == null ) {
                    return null;
                }
            }

            return (LcOpAnimationRefPtr)ptr_factoryResult ;
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        /// <summary>
        /// Returns a fixed literal equal to the class name, independent of the native object.
        /// </summary>
        public override System.String nwType()
        {
            return "LcOpAnimationRefPtr";
        }

        /// <summary>
        /// Casts the inherited m_nwi_ptr without any check. Callers get whatever pointer nwiInit or
        /// the init constructor stored.
        /// </summary>
        protected global::LcOpAnimationRefPtr* nwiXPtr()
        {
            return (global::LcOpAnimationRefPtr*)(this.m_nwi_ptr);
        }

        protected global::LcOpAnimationRefPtr* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        /// <summary>
        /// Throws LorravexException for eDOES_NOT_OWN pointers before any cleanup, so
        /// wrapper_cleanup(true) runs only for other ownership kinds.
        /// </summary>
        void _Dispose()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpAnimationRefPtr"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        /// <summary>
        /// In both branches the try/finally makes sure base.Dispose still runs with the same flag
        /// when the cleanup helper throws, including the LorravexException from _Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Wrapper for native view animations that adds no native calls of its own. It is the common
    /// base for the saved-view, camera and section animation wrappers here.
    /// </summary>
    public class LcOpViewAnimation : LcOpAnimation
    {
        /// <summary>
        /// Only an init constructor exists, so instances come from nwiFactory or from code that
        /// already holds an init value; no native allocation happens here.
        /// </summary>
        public LcOpViewAnimation(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpViewAnimation(init);
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            return "LcOpViewAnimation";
        }

        /// <summary>
        /// Casts the shared m_nwi_ptr to the view-animation type. Each derived wrapper declares its
        /// own cast of the same field.
        /// </summary>
        protected unsafe global::LcOpViewAnimation* nwiXPtr()
        {
            return (global::LcOpViewAnimation*)(this.m_nwi_ptr);
        }

        protected unsafe global::LcOpViewAnimation* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            // The eDOES_NOT_OWN check runs before wrapper_cleanup, so such a wrapper never reaches
            // the cleanup call on this path.
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpViewAnimation"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        /// <summary>
        /// base.Dispose always runs after the helper, even if the helper throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Follows the same holder pattern as LcOpAnimationRefPtr, but the single pointer slot is typed
    /// for LcOpViewAnimation.
    /// </summary>
    public unsafe class LcOpViewAnimationRefPtr : NWBase
    {
        /// <summary>
        /// Allocates one pointer-sized block, writes null into it and registers it as eOWN, with
        /// the same two-flag rollback as the animation holder.
        /// </summary>
        public LcOpViewAnimationRefPtr() : base((System.ValueType)null)
        {
            bool nwiInit_OK = false;
            try
            {
                // As with the animation holder, the size is that of one pointer, not of an
                // LcOpViewAnimation object.
                global::LcOpViewAnimationRefPtr* ptr = (global::LcOpViewAnimationRefPtr*)wrapoperator_new((uint)(sizeof(global::LcOpViewAnimation*)));
                void* wrapoperator_new_cleanup = null;
                bool ptrmem_OK = false;
                try
                {
                    if ( ptr != null ) {
                       *((global::LcOpViewAnimation**)ptr) = null ;
                       wrapoperator_new_cleanup = ptr ;
                       ptrmem_OK = true;
                    } else {
                       wrapoperator_new_cleanup = null ;
                       ptrmem_OK = true;
                    }
                }
                finally
                {
                    if ( !ptrmem_OK ) {
                        wrapoperator_delete((void*)ptr) ;
                    }
                }

                // A null allocation reaches here as a null pointer, since the else branch leaves
                // the cleanup pointer null.
                nwiInit(wrapoperator_new_cleanup, NWInit.EPtrType.eOWN, null);
                nwiInit_OK = true;
            }
            finally
            {
                if ( !nwiInit_OK ) {
                    base.Dispose(true) ;
                }
            }
        }

        public LcOpViewAnimationRefPtr(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpViewAnimationRefPtr(init);
        }

        /// <summary>
        /// Uses the same name-driven creation as the animation holder. It returns null on a null
        /// pointer or when both lookups fail, and the final cast throws if the factory produced a
        /// different wrapper type.
        /// </summary>
        public static unsafe LcOpViewAnimationRefPtr nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            NWBase ptr_factoryResult;
            string ptr_lookupName;
            string ptr_lookupNameWithoutPrefix;
            string ptr_className;
            global::LcOpViewAnimationRefPtr* ptr = (global::LcOpViewAnimationRefPtr*)(ptr_in.ToPointer()) ;
            if ( ptr == null ) {
                return null ;
            }

            // eOWN and any kind other than eDOES_NOT_OWN or eREF lose the manager here.
            if ( ptr_type == NWInit.EPtrType.eDOES_NOT_OWN || ptr_type == NWInit.EPtrType.eREF ) {
                //do nothing - manager already passed in
            } else {
                manager = null ; // suppress calling manager location methods by class constructors
            }

            // Example: if nwiClassName returns LcOpViewAnimationRefPtr, the first key is
            // PelvoTor.clr.LcOpViewAnimationRefPtr.
            ptr_className = new System.String(nwiClassName((void*)ptr, (ptr_name + 2))) ;
            ptr_lookupName = "PelvoTor.clr." + ptr_className ;
            ptr_lookupNameWithoutPrefix = "PelvoTor.clr." + new System.String(((ptr_name + 2))) ;
            NWInit ptr_init;
            ptr_init.m_nwi_ptr=ptr ;
            ptr_init.m_nwi_ptr_type=ptr_type ;
            ptr_init.m_nwi_manager=manager ;
            // The second lookup runs only when this one returns null, and both receive the same
            // NWInit.
            ptr_factoryResult = FactoryDict.Factory(ptr_lookupName, ptr_init);
            if ( ptr_factoryResult == null ) {
                ptr_factoryResult = FactoryDict.Factory(ptr_lookupNameWithoutPrefix, ptr_init);
                if ( ptr_factoryResult == null ) {
                    return null;
                }
            }

            return (LcOpViewAnimationRefPtr)ptr_factoryResult ;
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            return "LcOpViewAnimationRefPtr";
        }

        protected global::LcOpViewAnimationRefPtr* nwiXPtr()
        {
            return (global::LcOpViewAnimationRefPtr*)(this.m_nwi_ptr);
        }

        protected global::LcOpViewAnimationRefPtr* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            // The ownership check comes first, so wrapper_cleanup(true) is never reached for
            // eDOES_NOT_OWN.
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpViewAnimationRefPtr"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Key-frame wrapper for saved views with no native calls of its own.
    /// LcOpSavedViewAnimation.AddKeyFrameOwn accepts only this key-frame type.
    /// </summary>
    public class LcOpSavedViewKeyFrame : LcOpKeyFrame
    {
        /// <summary>
        /// Init-only constructor; the native object must already exist and is not allocated here.
        /// </summary>
        public LcOpSavedViewKeyFrame(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpSavedViewKeyFrame(init);
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            // A fixed literal matching the class name.
            return "LcOpSavedViewKeyFrame";
        }

        protected unsafe global::LcOpSavedViewKeyFrame* nwiXPtr()
        {
            return (global::LcOpSavedViewKeyFrame*)(this.m_nwi_ptr);
        }

        protected unsafe global::LcOpSavedViewKeyFrame* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpSavedViewKeyFrame"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    public partial class LcOpSavedViewAnimation : LcOpViewAnimation
    {
        /// <summary>
        /// Init-only constructor; this wrapper never allocates its native object itself.
        /// </summary>
        public LcOpSavedViewAnimation(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpSavedViewAnimation(init);
        }

        /// <summary>
        /// Hands the view and the state to the native object as raw pointers taken from each
        /// wrapper's Handle, and a null wrapper becomes a null pointer. The arguments are converted
        /// state first but passed in (anim, state) order.
        /// </summary>
        public unsafe void SetAnimation(LcOpAnimView anim, LcOpState state)
        {
            // Runs before NativePtr is read, as in every native-forwarding method here.
            nwiRuntimeChecks(false) ;
            global::LcOpSavedViewAnimation* _this;
            _this = NativePtr;
            global::LcOpState* param_state = null;
            if (state != null) {
                param_state = (global::LcOpState*)state.Handle.ToPointer();
            }

            global::LcOpAnimView* param_anim = null;
            if (anim != null) {
                param_anim = (global::LcOpAnimView*)anim.Handle.ToPointer();
            }

            _this->SetAnimation(param_anim, param_state);
            // Keeps this wrapper reachable until the native call has returned, so its finalizer
            // cannot run while _this is still in use.
            System.GC.KeepAlive(this) ;
        }

        /// <summary>
        /// Adds a saved-view key frame through the base LcOpAnimation native method, casting this
        /// object to LcOpAnimation* and the frame to LcOpKeyFrame*. The managed parameter type is
        /// what limits the key-frame kind, and a null frame is passed on as a null pointer.
        /// </summary>
        public unsafe void AddKeyFrameOwn(LcOpSavedViewKeyFrame frame)
        {
            nwiRuntimeChecks(false) ;
            global::LcOpSavedViewAnimation* _this;
            _this = NativePtr;
            global::LcOpSavedViewKeyFrame* param_frame = null;
            if (frame != null) {
                param_frame = (global::LcOpSavedViewKeyFrame*)frame.Handle.ToPointer();
            }

            ((global::LcOpAnimation*)_this)->AddKeyFrameOwn((global::LcOpKeyFrame*)param_frame);
            System.GC.KeepAlive(this) ;
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            return "LcOpSavedViewAnimation";
        }

        /// <summary>
        /// Typed cast of m_nwi_ptr used by SetAnimation and AddKeyFrameOwn.
        /// </summary>
        protected unsafe global::LcOpSavedViewAnimation* nwiXPtr()
        {
            return (global::LcOpSavedViewAnimation*)(this.m_nwi_ptr);
        }

        protected unsafe global::LcOpSavedViewAnimation* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpSavedViewAnimation"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        /// <summary>
        /// Either branch still reaches base.Dispose with the same flag if its helper throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Key frame for camera animations that exposes a focal distance kept on the native object.
    /// </summary>
    public class LcOpCameraKeyFrame : LcOpKeyFrame
    {
        public LcOpCameraKeyFrame(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpCameraKeyFrame(init);
        }

        /// <summary>
        /// Returns the native value with no conversion. HasFocalDistance is a separate native query
        /// and is not consulted here.
        /// </summary>
        public unsafe double GetFocalDistance()
        {
            nwiRuntimeChecks(false) ;
            global::LcOpCameraKeyFrame* _this;
            _this = NativePtr;
            double retval;
            retval = _this->GetFocalDistance();
            return retval;
        }

        /// <summary>
        /// No range check is done here; the double is forwarded unchanged to the native setter.
        /// </summary>
        public unsafe void SetFocalDistance(double dist)
        {
            nwiRuntimeChecks(false) ;
            global::LcOpCameraKeyFrame* _this;
            _this = NativePtr;
            _this->SetFocalDistance(dist);
            System.GC.KeepAlive(this) ;
        }

        /// <summary>
        /// Native query that pairs with the focal-distance getter and setter; its result comes
        /// straight from the native call.
        /// </summary>
        public unsafe bool HasFocalDistance()
        {
            nwiRuntimeChecks(false) ;
            global::LcOpCameraKeyFrame* _this;
            _this = NativePtr;
            bool retval;
            retval = _this->HasFocalDistance();
            return retval;
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            return "LcOpCameraKeyFrame";
        }

        protected unsafe global::LcOpCameraKeyFrame* nwiXPtr()
        {
            return (global::LcOpCameraKeyFrame*)(this.m_nwi_ptr);
        }

        protected unsafe global::LcOpCameraKeyFrame* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpCameraKeyFrame"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// View-animation wrapper whose only added method accepts camera key frames.
    /// </summary>
    public class LcOpCameraAnimation : LcOpViewAnimation
    {
        public LcOpCameraAnimation(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpCameraAnimation(init);
        }

        /// <summary>
        /// Casts this to LcOpAnimation* and the frame to LcOpKeyFrame*, then calls the base native
        /// AddKeyFrameOwn. The parameter type limits callers to LcOpCameraKeyFrame, and null
        /// becomes a null pointer.
        /// </summary>
        public unsafe void AddKeyFrameOwn(LcOpCameraKeyFrame frame)
        {
            nwiRuntimeChecks(false) ;
            global::LcOpCameraAnimation* _this;
            _this = NativePtr;
            global::LcOpCameraKeyFrame* param_frame = null;
            if (frame != null) {
                param_frame = (global::LcOpCameraKeyFrame*)frame.Handle.ToPointer();
            }

            ((global::LcOpAnimation*)_this)->AddKeyFrameOwn((global::LcOpKeyFrame*)param_frame);
            // Keeps this wrapper alive across the native call.
            System.GC.KeepAlive(this) ;
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            return "LcOpCameraAnimation";
        }

        protected unsafe global::LcOpCameraAnimation* nwiXPtr()
        {
            return (global::LcOpCameraAnimation*)(this.m_nwi_ptr);
        }

        protected unsafe global::LcOpCameraAnimation* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpCameraAnimation"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Key-frame wrapper for section animations with no native calls of its own.
    /// LcOpSectionAnimation.AddKeyFrameOwn accepts only this type.
    /// </summary>
    public class LcOpSectionKeyFrame : LcOpKeyFrame
    {
        public LcOpSectionKeyFrame(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpSectionKeyFrame(init);
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            // A fixed literal equal to the class name.
            return "LcOpSectionKeyFrame";
        }

        protected unsafe global::LcOpSectionKeyFrame* nwiXPtr()
        {
            return (global::LcOpSectionKeyFrame*)(this.m_nwi_ptr);
        }

        protected unsafe global::LcOpSectionKeyFrame* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpSectionKeyFrame"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// View-animation wrapper whose only added method accepts section key frames.
    /// </summary>
    public class LcOpSectionAnimation : LcOpViewAnimation
    {
        public LcOpSectionAnimation(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpSectionAnimation(init);
        }

        /// <summary>
        /// Uses the same base-type casts as the camera and saved-view versions, so all three reach
        /// one native AddKeyFrameOwn. Only the accepted managed key-frame type differs.
        /// </summary>
        public unsafe void AddKeyFrameOwn(LcOpSectionKeyFrame frame)
        {
            nwiRuntimeChecks(false) ;
            global::LcOpSectionAnimation* _this;
            _this = NativePtr;
            global::LcOpSectionKeyFrame* param_frame = null;
            if (frame != null) {
                param_frame = (global::LcOpSectionKeyFrame*)frame.Handle.ToPointer();
            }

            ((global::LcOpAnimation*)_this)->AddKeyFrameOwn((global::LcOpKeyFrame*)param_frame);
            // Holds this wrapper reachable until the native call has finished.
            System.GC.KeepAlive(this) ;
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            return "LcOpSectionAnimation";
        }

        protected unsafe global::LcOpSectionAnimation* nwiXPtr()
        {
            return (global::LcOpSectionAnimation*)(this.m_nwi_ptr);
        }

        protected unsafe global::LcOpSectionAnimation* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpSectionAnimation"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Owning wrapper around a native LcOpSelectionKeyFrameData allocated at the full struct size.
    /// Apart from lifetime and creation it exposes no members.
    /// </summary>
    public class LcOpSelectionKeyFrameData : NWBase
    {
        /// <summary>
        /// Allocates sizeof the native struct and registers the block exactly as wrapoperator_new
        /// returned it, as eOWN. No construct call is made and nothing is written into the block.
        /// </summary>
        public unsafe LcOpSelectionKeyFrameData() : base((System.ValueType)null)
        {
            bool nwiInit_OK = false;
            try
            {
                global::LcOpSelectionKeyFrameData* ptr = (global::LcOpSelectionKeyFrameData*)wrapoperator_new((uint)(sizeof(global::LcOpSelectionKeyFrameData)));
                // The flag lets the finally free the block if the pointer copy below is
                // interrupted.
                bool wrapoperator_new_cleanup_OK = false;
                global::LcOpSelectionKeyFrameData* wrapoperator_new_cleanup;
                try
                {
                    wrapoperator_new_cleanup = ptr ;
                    wrapoperator_new_cleanup_OK = true;
                }
                finally
                {
                    if ( !wrapoperator_new_cleanup_OK ) {
                        wrapoperator_delete((void*)ptr) ;
                    }
                }
                // Receives whatever wrapoperator_new returned, including null.
                nwiInit(wrapoperator_new_cleanup, NWInit.EPtrType.eOWN, null);
                nwiInit_OK = true;
            }
            finally
            {
                // Runs only when nwiInit or an earlier step threw, and the exception continues
                // after the dispose call.
                if ( !nwiInit_OK ) {
                    base.Dispose(true) ;
                }
            }
        }

        public LcOpSelectionKeyFrameData(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpSelectionKeyFrameData(init);
        }

        /// <summary>
        /// Uses the same name-driven creation as the holder classes. It returns null for a null
        /// pointer or failed lookups, and the final cast throws for a mismatched wrapper type.
        /// </summary>
        public static unsafe LcOpSelectionKeyFrameData nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            NWBase ptr_factoryResult;
            string ptr_lookupName;
            string ptr_lookupNameWithoutPrefix;
            string ptr_className;
            global::LcOpSelectionKeyFrameData* ptr = (global::LcOpSelectionKeyFrameData*)(ptr_in.ToPointer()) ;
            if ( ptr == null ) {
                return null ;
            }

            if ( ptr_type == NWInit.EPtrType.eDOES_NOT_OWN || ptr_type == NWInit.EPtrType.eREF ) {
                //do nothing - manager already passed in
            } else {
                manager = null ; // suppress calling manager location methods by class constructors
            }

            // Example: a returned class name of LcOpSelectionKeyFrameData gives the key
            // PelvoTor.clr.LcOpSelectionKeyFrameData.
            ptr_className = new System.String(nwiClassName((void*)ptr, (ptr_name + 2))) ;
            ptr_lookupName = "PelvoTor.clr." + ptr_className ;
            ptr_lookupNameWithoutPrefix = "PelvoTor.clr." + new System.String(((ptr_name + 2))) ;
            NWInit ptr_init;
            ptr_init.m_nwi_ptr=ptr ;
            ptr_init.m_nwi_ptr_type=ptr_type ;
            ptr_init.m_nwi_manager=manager ;
            ptr_factoryResult = FactoryDict.Factory(ptr_lookupName, ptr_init);
            if ( ptr_factoryResult == null ) {
                ptr_factoryResult = FactoryDict.Factory(ptr_lookupNameWithoutPrefix, ptr_init);
                if ( ptr_factoryResult == null ) {
                    return null;
                }
            }

            return (LcOpSelectionKeyFrameData)ptr_factoryResult ;
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            return "LcOpSelectionKeyFrameData";
        }

        protected unsafe global::LcOpSelectionKeyFrameData* nwiXPtr()
        {
            return (global::LcOpSelectionKeyFrameData*)(this.m_nwi_ptr);
        }

        protected unsafe global::LcOpSelectionKeyFrameData* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpSelectionKeyFrameData"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Key frame for selection animations. Besides native calls, it reads and writes three native
    /// fields at fixed byte offsets: an int parts mask at 24, a double at 192 and a bool at 200.
    /// Those offsets must stay in step with the native layout.
    /// </summary>
    public class LcOpSelectionKeyFrame : LcOpKeyFrame
    {
        /// <summary>
        /// Allocates a native LcOpSelectionKeyFrame, runs LcOpSelectionKeyFrame_Construct_1 on it
        /// and registers the pointer that call returns as eOWN. If construction throws, the inner
        /// finally frees the raw block; if nwiInit throws, the outer finally disposes the wrapper.
        /// </summary>
        public unsafe LcOpSelectionKeyFrame() : base(null)
        {
            bool nwiInit_OK = false;
            try
            {
                global::LcOpSelectionKeyFrame* ptr = (global::LcOpSelectionKeyFrame*)wrapoperator_new((uint)(sizeof(global::LcOpSelectionKeyFrame)));
                bool wrapoperator_new_cleanup_OK = false;
                global::LcOpSelectionKeyFrame* wrapoperator_new_cleanup;
                try
                {
                    // A null allocation skips construction and leaves null for nwiInit.
                    if ( ptr != null ) {
                        wrapoperator_new_cleanup = LcOpSelectionKeyFrame_Construct_1(ptr) ;
                        wrapoperator_new_cleanup_OK = true;
                    } else {
                        wrapoperator_new_cleanup = null ;
                        wrapoperator_new_cleanup_OK = true;
                    }
                }
                finally
                {
                    if ( !wrapoperator_new_cleanup_OK ) {
                        wrapoperator_delete((void*)ptr) ;
                    }
                }
                nwiInit(wrapoperator_new_cleanup, NWInit.EPtrType.eOWN, null);
                nwiInit_OK = true;
            }
            finally
            {
                if ( !nwiInit_OK ) {
                    base.Dispose(true) ;
                }
            }
        }

        public LcOpSelectionKeyFrame(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpSelectionKeyFrame(init);
        }

        /// <summary>
        /// Reads the mask as an int from byte offset 24 and casts it to Parts. For example, a
        /// stored 9 is the combination of ePART_TRANS (1) and ePART_COLOR (8).
        /// </summary>
        public unsafe LcOpSelectionKeyFrame.Parts GetParts()
        {
            nwiRuntimeChecks(false) ;
            return (LcOpSelectionKeyFrame.Parts)(*(((int*)(((byte*)NativePtr) + 24))));
        }

        /// <summary>
        /// Overwrites the whole mask, so a bit set earlier by SetTransparency is lost unless parts
        /// includes it.
        /// </summary>
        public unsafe void SetParts(LcOpSelectionKeyFrame.Parts parts)
        {
            nwiRuntimeChecks(false) ;
            *(((int*)(((byte*)NativePtr) + 24))) = (int)parts;
            System.GC.KeepAlive(this) ;
        }

        /// <summary>
        /// The native call writes into the caller's LcLTransform3f through its handle, and nothing
        /// is returned; a null wrapper becomes a null pointer.
        /// </summary>
        public unsafe void GetTransform(LcLTransform3f transform)
        {
            nwiRuntimeChecks(false) ;
            global::LcOpSelectionKeyFrame* _this;
            _this = NativePtr;
            global::LcLTransform3f* param_transform = null;
            if (transform != null) {
                param_transform = (global::LcLTransform3f*)transform.Handle.ToPointer();
            }

            _this->GetTransform(param_transform);
            System.GC.KeepAlive(this) ;
        }

        /// <summary>
        /// Reads the double at offset 192 whether or not ePART_TRANSPARENCY is set in the mask.
        /// </summary>
        public unsafe double GetTransparency()
        {
            nwiRuntimeChecks(false) ;
            return *(((double*)(((byte*)NativePtr) + 192)));
        }

        /// <summary>
        /// Stores the value and ORs ePART_TRANSPARENCY into the mask. For example, a mask of 1
        /// becomes 17, and calling again leaves the mask at 17.
        /// </summary>
        public unsafe void SetTransparency(double t)
        {
            nwiRuntimeChecks(false) ;
            *(((double*)(((byte*)NativePtr) + 192))) = t;
            *(((int*)(((byte*)NativePtr) + 24))) = *(((int*)(((byte*)NativePtr) + 24))) | (int)(LcOpSelectionKeyFrame.Parts.ePART_TRANSPARENCY);
            System.GC.KeepAlive(this) ;
        }

        /// <summary>
        /// Reads one byte at offset 200 as a C# bool.
        /// </summary>
        public unsafe bool HasTool()
        {
            nwiRuntimeChecks(false) ;
            return *(((bool*)(((byte*)NativePtr) + 200)));
        }

        /// <summary>
        /// Writes only the flag at offset 200; unlike SetTransparency, it leaves the parts mask
        /// unchanged.
        /// </summary>
        public unsafe void SetHasTool(bool b)
        {
            nwiRuntimeChecks(false) ;
            *(((bool*)(((byte*)NativePtr) + 200))) = b;
            System.GC.KeepAlive(this) ;
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            return "LcOpSelectionKeyFrame";
        }

        protected unsafe global::LcOpSelectionKeyFrame* nwiXPtr()
        {
            return (global::LcOpSelectionKeyFrame*)(this.m_nwi_ptr);
        }

        protected unsafe global::LcOpSelectionKeyFrame* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpSelectionKeyFrame"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
        /// <summary>
        /// Bit values for the mask at offset 24. Each is a distinct power of two so they combine
        /// with OR, and ePART_ALL is 1 | 8 | 16 = 25.
        /// </summary>
        public enum Parts : int
        {
            ePART_TRANSPARENCY = 16,
            ePART_COLOR = 8,
            ePART_TRANS = 1,
            ePART_ALL = ePART_TRANS | ePART_COLOR | ePART_TRANSPARENCY,
        }

    }

    /// <summary>
    /// Animation wrapper for selections that derives directly from LcOpAnimation rather than
    /// LcOpViewAnimation. It adds no methods beyond the members shared by every wrapper here.
    /// </summary>
    public class LcOpSelectionAnimation : LcOpAnimation
    {
        /// <summary>
        /// Init-only constructor; the native object must exist before this wrapper is created.
        /// </summary>
        public LcOpSelectionAnimation(System.ValueType init) : base(init)
        {
        }

        public static NWBase nwiFactory(System.ValueType init)
        {
            return  new LcOpSelectionAnimation(init);
        }

        public override bool Equals(System.Object obj)
        {
            return false;
        }

        public override void nwAssign(System.Object obj)
        {
        }

        public override System.Object nwCopy()
        {
            return null;
        }

        public override System.String nwType()
        {
            return "LcOpSelectionAnimation";
        }

        /// <summary>
        /// Typed cast of the shared m_nwi_ptr for selection animations.
        /// </summary>
        protected unsafe global::LcOpSelectionAnimation* nwiXPtr()
        {
            return (global::LcOpSelectionAnimation*)(this.m_nwi_ptr);
        }

        protected unsafe global::LcOpSelectionAnimation* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        void _Finalize()
        {
            wrapper_cleanup(false) ;
        }
        void _Dispose()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type) { throw new LorravexException("Internal error: !"+"LcOpSelectionAnimation"+" should be supressed for "+"eDOES_NOT_OWN"); }
            wrapper_cleanup(true) ;
        }
        /// <summary>
        /// base.Dispose runs with the same flag even if the helper throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try
                {
                    _Finalize();
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
