/*
 * Wraps an existing native animation observer. The wrapper is built only from an init value,
 * directly or through nwiFactory. It offers no methods of its own past the typed NativePtr.
 * Explicit disposal and finalization take separate cleanup steps, and both end in base class
 * disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using PelvoTor;
namespace PelvoTor.clr
{
    public class LcOpAnimationObserver : NWBase {

        public LcOpAnimationObserver(System.ValueType init) : base(init){ }

        public static new NWBase nwiFactory(System.ValueType init )
        {
            return new LcOpAnimationObserver(init);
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
            return "LcOpAnimationObserver";    
        }
        /// <summary>
        /// Reinterprets the stored pointer without checking it, so a wrapper holding no native
        /// object gives null.
        /// </summary>
        protected  unsafe global::LcOpAnimationObserver* nwiXPtr()
        {
            return ( global::LcOpAnimationObserver * ) m_nwi_ptr;
        }

        protected unsafe global::LcOpAnimationObserver * NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }


        #region nwcg_39
        private void CleanupOnDispose()
        {
            wrapper_cleanup(false);
        }
        #endregion /* nwcg_39 */

        #region nwcg_40
        /// <summary>
        /// Used only by the finalizer branch of Dispose. An eDOES_NOT_OWN wrapper throws here
        /// before wrapper_cleanup runs.
        /// </summary>
        private void CleanupOnFinalize()
        {
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !"+"LcOpAnimationObserver"+" should be supressed for eDOES_NOT_OWN");
            }
            wrapper_cleanup(true);
        }
        #endregion /* nwcg_40 */
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The false flag selects the finalizer route. The finally blocks make base.Dispose run
            // on either route, even after a throw.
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

    }; // LcOpAnimationObserver
}// namespace PelvoTor.clr
