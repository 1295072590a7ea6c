/*
 * Wraps a native observer that already exists. The wrapper is built only from an init value,
 * either directly or through nwiFactory, and exposes no operations of its own beyond the typed
 * pointer. Explicit disposal and finalization run different cleanup steps, and both end with base
 * class disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using PelvoTor;
namespace PelvoTor.clr
{
    public class LcOpAnimationControllerObserver : NWBase {

        public LcOpAnimationControllerObserver(System.ValueType init) : base(init){ }

        public static new NWBase nwiFactory(System.ValueType init )
        {
            return new LcOpAnimationControllerObserver(init);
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
            return "LcOpAnimationControllerObserver";    
        }
        /// <summary>
        /// Reinterprets the stored pointer with no null check. Callers get null back when the
        /// wrapper holds no native object.
        /// </summary>
        protected  unsafe global::LcOpAnimationControllerObserver* nwiXPtr()
        {
            return ( global::LcOpAnimationControllerObserver * ) m_nwi_ptr;
        }

        protected unsafe global::LcOpAnimationControllerObserver * NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }


        #region nwcg_43
        private void CleanupOnDispose()
        {
            wrapper_cleanup(false);
        }
        #endregion /* nwcg_43 */

        #region nwcg_44
        /// <summary>
        /// Finalizer-only cleanup. An eDOES_NOT_OWN wrapper throws here, so wrapper_cleanup is not
        /// reached on that path.
        /// </summary>
        private void CleanupOnFinalize()
        {
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !"+"LcOpAnimationControllerObserver"+" should be supressed for eDOES_NOT_OWN");
            }
            wrapper_cleanup(true);
        }
        #endregion /* nwcg_44 */
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Chooses the finalizer route when the flag is false. The finally blocks guarantee
            // base.Dispose runs after either route, even on a throw.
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

    }; // LcOpAnimationControllerObserver
}// namespace PelvoTor.clr
