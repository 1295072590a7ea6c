/*
 * Wraps a native animation engine. It can create and own one, wrap an existing one, or be produced
 * by nwiCreator through FactoryDict. Three static methods act with no instance at all. Instance
 * methods read or write fields of the native engine at fixed byte offsets, or pass its pointer to
 * Module1 calls. Each instance method first calls nwiRuntimeChecks and then takes NativePtr.
 * Disposal splits into explicit and finalizer paths that both finish with base class disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using PelvoTor;
namespace PelvoTor.clr
{
    public partial class LcOpAnimationEngine : NWBase {
        /// <summary>
        /// Gets 64 bytes from Module1.cwe with default alignment and passes them to Module1.dny.
        /// The pointer dny returns, not the raw block, is what nwiInit registers as eOWN. A null
        /// block skips dny and registers null.
        /// </summary>
        public unsafe LcOpAnimationEngine() : base((System.ValueType)null)
        {
            bool __nwi_success = false;
            try
            {
                global::LcOpAnimationEngine * __nwi_ptr_in = ( global::LcOpAnimationEngine* ) Module1.cwe(64u, LcUMemory.Alignment.eDEFAULT);
                bool __nwi_mem_success = false;
                global::LcOpAnimationEngine * __nwi_ret;
                try
                {
                    if (__nwi_ptr_in != null)
                    {
                        __nwi_ret = Module1.dny(__nwi_ptr_in);
                        __nwi_mem_success = true;
                    }
                    else
                    {
                        __nwi_ret = null;
                        __nwi_mem_success = true;
                    }
                }
                finally
                {
                    if(!__nwi_mem_success)
                    {
                        // Runs only if dny throws, releasing the block through
                        // Module1.___CxxCallUnwindDelDtor with Module1.cjh.
                        Module1.___CxxCallUnwindDelDtor(&Module1.cjh, __nwi_ptr_in);
                    }
                }
                nwiInit( __nwi_ret , NWInit.EPtrType.eOWN, null);
                __nwi_success = true;
            }
            finally
            {
                if(!__nwi_success)
                {
                    base.Dispose(true);
                }
            }

        }

        public LcOpAnimationEngine(System.ValueType init) : base(init){ }

        public static new NWBase nwiFactory(System.ValueType init )
        {
            return new LcOpAnimationEngine(init);
        }
         

        /// <summary>
        /// Initialise, Terminate and IsInitialised touch no wrapper state. They forward to
        /// Module1.dnv, dnw and dnx, so they can be called with no engine instance.
        /// </summary>
        public static unsafe void Initialise()
        {
            Module1.dnv();
        }

        public static unsafe void Terminate()
        {
            Module1.dnw();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsInitialised()
        {
            return Module1.dnx();
        }

        /// <summary>
        /// Stores the native pointer behind model in the pointer field at byte offset 20 of the
        /// engine. A null model stores null. Only the raw pointer is written; this method keeps no
        /// reference to the managed model wrapper.
        /// </summary>
        public unsafe void SetInterface(LcOpModelInterface model)
        {
            nwiRuntimeChecks(false);
            global::LcOpAnimationEngine * _this         = NativePtr;
            global::LcOpModelInterface   * m_native     = null;
            if ( model != null ) {
                m_native = ( global::LcOpModelInterface * )model.Handle.ToPointer();
            } 
            *( global::LcOpModelInterface ** )( ( byte * )_this + 20 ) = m_native;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reads two adjacent ints starting at byte offset 24 of the engine and reports true when
        /// they differ. For example, 12 and 12 give false, and 12 and 20 give true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsActive()
        {
            nwiRuntimeChecks(false);
            cs * m_playing     = ( cs * )( ( byte * )NativePtr + 24 );
            return *( int * )m_playing != *( ( int * )m_playing + 1 );
        }

        /// <summary>
        /// IsPlaying and IsPlayingSelection pass the engine pointer to Module1.dnz and Module1.doa
        /// and return their results unchanged.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsPlaying()
        {
            nwiRuntimeChecks(false);
            return Module1.dnz(NativePtr);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsPlayingSelection()
        {
            nwiRuntimeChecks(false);
            return Module1.doa(NativePtr);
        }

        /// <summary>
        /// Resolves both wrappers to native pointers, where a null wrapper becomes a null pointer.
        /// It then hands them with the engine pointer to Module1.doe, whose result is returned as
        /// is.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CalcInterpolatedToolTransform(LcOpAnimation anim,
                                      LcLTransform3f transform)
        {
            nwiRuntimeChecks(false);
            global::LcOpAnimationEngine * _this         = NativePtr;
            global::LcLTransform3f        * transform_native = null;
            global::LcOpAnimation         * anim_native = null;
            if ( anim != null ) {
                anim_native = ( global::LcOpAnimation * )anim.Handle.ToPointer();
            } 
            if ( transform != null ) {
                transform_native = ( global::LcLTransform3f * )transform.Handle.ToPointer();
            } 
            return Module1.doe(_this, anim_native, transform_native);
        }
        /// <summary>
        /// Gives null for a null pointer. Otherwise it wraps the pointer through FactoryDict,
        /// passing the manager only for eDOES_NOT_OWN and eREF.
        /// </summary>
        public static unsafe LcOpAnimationEngine nwiCreator(IntPtr ptr_in,
                                        sbyte  *ptr_name,
                                        NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            NWBase ret;
            global::LcOpAnimationEngine * casted = (global::LcOpAnimationEngine*) ptr_in.ToPointer();
            if (casted == null)
            {
                return null;
            }
            switch (ptr_type)
            {
                case NWInit.EPtrType.eDOES_NOT_OWN:
                case NWInit.EPtrType.eREF:
                    /* Always supply the manager if we have one */
                    break;
                default:
                    /* Don't pass the manager for anything else.
                     * A wrapper for a heap allocated object disposed
                     * by the manager would cause double deletion.
                     */
                    manager = null;
                    break;
            }

            NWInit init;
            init.m_nwi_ptr          = casted;
            init.m_nwi_ptr_type     = ptr_type;
            init.m_nwi_manager      = manager;
            // Both keys drop the first two chars of ptr_name. The first key uses the name
            // Module1.cxb returns for this pointer and is tried first. The second key, built
            // straight from ptr_name, is tried only when the first gives null.
            string sdestName = "PelvoTor.clr." +new string(Module1.cxb( casted, ptr_name +2 ) );
            string cx = "PelvoTor.clr."+new string( ptr_name +2);
            ret = FactoryDict.Factory(sdestName, init) ;
            if (ret == null)
            {
                ret = FactoryDict.Factory(cx, init) ;
                if ( null == ret )
                    return null;
            }
            // An explicit cast, so a wrapper of an unrelated class from the factory throws
            // InvalidCastException.
            return ( LcOpAnimationEngine ) ret;

        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return false;
        }
        
        public override  void nwAssign(object obj)
        {
        }
        public override  object nwCopy()
        {
            return null;   
        }
        public override  string nwType()
        {
            return "LcOpAnimationEngine";    
        }
        protected  unsafe global::LcOpAnimationEngine* nwiXPtr()
        {
            return ( global::LcOpAnimationEngine * ) m_nwi_ptr;
        }

        protected unsafe global::LcOpAnimationEngine * NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }


        #region nwcg_48
        private void CleanupOnDispose()
        {
            wrapper_cleanup(false);
        }
        #endregion /* nwcg_48 */

        #region nwcg_49
        /// <summary>
        /// Reached only from finalization. An eDOES_NOT_OWN wrapper throws before wrapper_cleanup
        /// runs.
        /// </summary>
        private void CleanupOnFinalize()
        {
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !"+"LcOpAnimationEngine"+" should be supressed for eDOES_NOT_OWN");
            }
            wrapper_cleanup(true);
        }
        #endregion /* nwcg_49 */
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The false branch is the finalizer path. Both branches run base.Dispose in finally
            // blocks, so it runs even when the cleanup step throws.
            if ( !disposing )
            {
                try
                {
                    CleanupOnFinalize();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
            else
            {
                try
                {
                    CleanupOnDispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
        }

    }; // LcOpAnimationEngine
}// namespace PelvoTor.clr
