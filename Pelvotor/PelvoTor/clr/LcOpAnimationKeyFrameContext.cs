/*
 * Wraps a native key-frame context of 152 bytes. The parameterless constructor allocates and
 * initialises one and registers it as owned. The other constructor and nwiCreator wrap an existing
 * one. Its two properties are a bool at byte offset 0 and an int-sized Parts value at byte offset
 * 144. The getters and setters access those fields directly rather than calling native functions.
 * Disposal runs an explicit or a finalizer cleanup, then base class disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using PelvoTor;
namespace PelvoTor.clr
{
    public partial class LcOpAnimationKeyFrameContext : NWBase {
        /// <summary>
        /// Allocates 152 bytes with Module1.@new and passes them to Module1.dem. The pointer dem
        /// returns is registered as eOWN. A null allocation skips dem and registers null.
        /// </summary>
        public unsafe LcOpAnimationKeyFrameContext() : base((System.ValueType)null)
        {
            bool __nwi_success = false;
            try
            {
                global::LcOpAnimationKeyFrameContext * __nwi_ptr_in = ( global::LcOpAnimationKeyFrameContext* ) Module1.@new(152u);
                bool __nwi_mem_success = false;
                global::LcOpAnimationKeyFrameContext * __nwi_ret;
                try
                {
                    if (__nwi_ptr_in != null)
                    {
                        __nwi_ret = Module1.dem(__nwi_ptr_in);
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
                    // Set on both branches, so the raw block is freed only when Module1.dem
                    // throws.
                    if(!__nwi_mem_success)
                    {
                        Module1.delete(__nwi_ptr_in);
                    }
                }
                nwiInit( __nwi_ret , NWInit.EPtrType.eOWN, null);
                __nwi_success = true;
            }
            finally
            {
                // A throw from nwiInit leaves the flag false, and the partial wrapper is disposed
                // before the exception propagates.
                if(!__nwi_success)
                {
                    base.Dispose(true);
                }
            }

        }

        public LcOpAnimationKeyFrameContext(System.ValueType init) : base(init){ }

        public static new NWBase nwiFactory(System.ValueType init )
        {
            return new LcOpAnimationKeyFrameContext(init);
        }
        


        /// <summary>
        /// Reads the bool stored in the first byte of the native context. The pointer is not
        /// checked here, so a wrapper holding null reads address 0.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetHasTool()
        {
            nwiRuntimeChecks(false);
            return *( bool * )( NativePtr + 0 );
        }  

        public unsafe void SetHasTool([MarshalAs(UnmanagedType.U1)]bool value)
        {
            nwiRuntimeChecks(false);
            *( ( bool * )( NativePtr  + 0 )) = value;
            // Keeps the wrapper reachable until the write is done, so finalization cannot release
            // the native context first.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reads the int at byte offset 144 and casts it to LcOpSelectionKeyFrame.Parts. The cast
        /// does no range check, so an int that matches no named member comes back unchanged as that
        /// enum type.
        /// </summary>
        public unsafe LcOpSelectionKeyFrame.Parts GetParts()
        {
            nwiRuntimeChecks(false);
            return ( LcOpSelectionKeyFrame.Parts )( *( int * )( ( byte * )NativePtr + 144 ) );
        }

        /// <summary>
        /// Writes the enum's int value to byte offset 144. Any int value of Parts is stored,
        /// including combinations or values with no named member.
        /// </summary>
        public unsafe void SetParts(LcOpSelectionKeyFrame.Parts value)
        {
            nwiRuntimeChecks(false);
            *( ( int * )( ( byte * )NativePtr  + 144 )) = (int)value;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Gives null for a null pointer. Otherwise it wraps the pointer through FactoryDict,
        /// keeping the manager only for eDOES_NOT_OWN and eREF.
        /// </summary>
        public static unsafe LcOpAnimationKeyFrameContext nwiCreator(IntPtr ptr_in,
                                        sbyte  *ptr_name,
                                        NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            NWBase ret;
            global::LcOpAnimationKeyFrameContext * casted = (global::LcOpAnimationKeyFrameContext*) ptr_in.ToPointer();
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
            // Both keys skip the first two chars of ptr_name. If the chars after them spell
            // LcOpAnimationKeyFrameContext, the fallback key is
            // PelvoTor.clr.LcOpAnimationKeyFrameContext. It is used only when the
            // Module1.cxb-based key gives no wrapper.
            string sdestName = "PelvoTor.clr." +new string(Module1.cxb( casted, ptr_name +2 ) );
            string cx = "PelvoTor.clr."+new string( ptr_name +2);
            ret = FactoryDict.Factory(sdestName, init) ;
            if (ret == null)
            {
                ret = FactoryDict.Factory(cx, init) ;
                if ( null == ret )
                    return null;
            }
            // An explicit cast, so a factory result of an unrelated class throws
            // InvalidCastException rather than giving null.
            return ( LcOpAnimationKeyFrameContext ) ret;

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
            return "LcOpAnimationKeyFrameContext";    
        }
        protected  unsafe global::LcOpAnimationKeyFrameContext* nwiXPtr()
        {
            return ( global::LcOpAnimationKeyFrameContext * ) m_nwi_ptr;
        }

        protected unsafe global::LcOpAnimationKeyFrameContext * NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }


        #region nwcg_46
        private void CleanupOnDispose()
        {
            wrapper_cleanup(false);
        }
        #endregion /* nwcg_46 */

        #region nwcg_47
        /// <summary>
        /// Finalizer-only. For eDOES_NOT_OWN it throws before wrapper_cleanup.
        /// </summary>
        private void CleanupOnFinalize()
        {
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !"+"LcOpAnimationKeyFrameContext"+" should be supressed for eDOES_NOT_OWN");
            }
            wrapper_cleanup(true);
        }
        #endregion /* nwcg_47 */
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Picks the finalizer route when the flag is false. base.Dispose runs from a finally
            // block on both routes.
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

    }; // LcOpAnimationKeyFrameContext
}// namespace PelvoTor.clr
