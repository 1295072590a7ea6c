/*
 * Wraps a native model interface that it never allocates. Instances come from an init value,
 * through nwiFactory, or from nwiCreator, which maps a raw pointer and a type name to a wrapper
 * through FactoryDict. Elsewhere in this document, LcOpAnimationEngine.SetInterface reads the
 * Handle of such a wrapper and stores that raw pointer in the engine. Disposal follows an explicit
 * or a finalizer path, and both end in base class disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using PelvoTor;
namespace PelvoTor.clr
{
    public class LcOpModelInterface : NWBase {

        public LcOpModelInterface(System.ValueType init) : base(init){ }

        public static new NWBase nwiFactory(System.ValueType init )
        {
            return new LcOpModelInterface(init);
        }
         
            /// <summary>
            /// Gives null for a null pointer. Otherwise it builds an NWInit holding the pointer,
            /// its ownership type and the manager, and looks up a wrapper with it.
            /// </summary>
            public static unsafe LcOpModelInterface nwiCreator(IntPtr ptr_in,
                                        sbyte  *ptr_name,
                                        NWInit.EPtrType ptr_type, IObjectManager manager)
            {
                NWBase ret;
                global::LcOpModelInterface * casted = (global::LcOpModelInterface*) ptr_in.ToPointer();
                if (casted == null)
                {
                    return null;
                }
                // Only eDOES_NOT_OWN and eREF keep the caller's manager. Every other type, eOWN
                // included, goes to the factory with a null manager.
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
                // Both keys skip the first two chars of ptr_name. The first uses the name
                // Module1.cxb returns for this pointer. The second, used only if the first gives
                // null, comes straight from ptr_name; for example, the chars LcOpModelInterface
                // after the first two give PelvoTor.clr.LcOpModelInterface.
                string sdestName = "PelvoTor.clr." +new string(Module1.cxb( casted, ptr_name +2 ) );
                string cx = "PelvoTor.clr."+new string( ptr_name +2);
                ret = FactoryDict.Factory(sdestName, init) ;
                if (ret == null)
                {
                    ret = FactoryDict.Factory(cx, init) ;
                    if ( null == ret )
                        return null;
                }
                // An explicit cast, so a factory product of an unrelated class throws
                // InvalidCastException rather than giving null.
                return ( LcOpModelInterface ) ret;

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
            return "LcOpModelInterface";    
        }
        /// <summary>
        /// Reinterprets the stored pointer with no check. It gives null when the wrapper holds no
        /// native object.
        /// </summary>
        protected  unsafe global::LcOpModelInterface* nwiXPtr()
        {
            return ( global::LcOpModelInterface * ) m_nwi_ptr;
        }

        protected unsafe global::LcOpModelInterface * NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }


        #region nwcg_41
        private void CleanupOnDispose()
        {
            wrapper_cleanup(false);
        }
        #endregion /* nwcg_41 */

        #region nwcg_42
        /// <summary>
        /// Reached only from finalization. An eDOES_NOT_OWN wrapper throws here, so wrapper_cleanup
        /// does not run for it.
        /// </summary>
        private void CleanupOnFinalize()
        {
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !"+"LcOpModelInterface"+" should be supressed for eDOES_NOT_OWN");
            }
            wrapper_cleanup(true);
        }
        #endregion /* nwcg_42 */
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // A false flag means the finalizer is running. The finally blocks keep base.Dispose
            // running on both paths even when cleanup throws.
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

    }; // LcOpModelInterface
}// namespace PelvoTor.clr
