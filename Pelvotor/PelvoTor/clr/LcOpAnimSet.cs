/*
 * Wraps a native animation set for managed code. It is built only from an init value, either
 * directly or through nwiFactory. AddAnimation writes into that native object to append animation
 * pointers. Dispose sends explicit disposal and finalization down separate cleanup paths, and both
 * end in base class disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using PelvoTor;
namespace PelvoTor.clr
{
    public class LcOpAnimSet : LcOpAnimBase {

        public LcOpAnimSet(System.ValueType init) : base(init){ }

        public static new NWBase nwiFactory(System.ValueType init )
        {
            return new LcOpAnimSet(init);
        }
        

        /// <summary>
        /// Appends the native pointer behind anim to the pointer vector stored at byte offset 28 of
        /// the native set. Before the add, the int at byte offset 4 of the native animation goes up
        /// by one, so each call bumps it once. A null anim, or a handle that resolves to null,
        /// skips the increment and still adds a null pointer.
        /// </summary>
        public unsafe void AddAnimation(LcOpAnimation anim)
        {
            nwiRuntimeChecks(false);
            // Read once before the add. The vector address is this pointer plus 28 bytes, so a
            // null native set would give an address of 28 rather than null.
            global::LcOpAnimSet * _this         = NativePtr;
            global::LcOpAnimation * arg1_native = null;
            if ( anim != null ) {
                arg1_native = ( global::LcOpAnimation * )anim.Handle.ToPointer();
                if ( arg1_native != null ) {
                    *( int * )( ( byte * )arg1_native + 4 ) += 1;
                }
            } 
            NativeMethods.LcUVoidPtrVector_Add( ( global::LcUVoidPtrVector * )( ( byte * )_this + 28 ), ( void * )arg1_native ) ;
            // Keeps this wrapper reachable until the native add has returned, so its finalizer
            // cannot release the native set during the call.
            GC.KeepAlive(this);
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
            return "LcOpAnimSet";    
        }
        protected  unsafe global::LcOpAnimSet* nwiXPtr()
        {
            return ( global::LcOpAnimSet * ) m_nwi_ptr;
        }

        protected unsafe global::LcOpAnimSet * NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }


        #region nwcg_60
        private void CleanupOnDispose()
        {
            wrapper_cleanup(false);
        }
        #endregion /* nwcg_60 */

        #region nwcg_61
        /// <summary>
        /// Reached only from the finalizer path. For a wrapper that does not own its pointer, the
        /// exception is raised before wrapper_cleanup, so no native cleanup happens on that path.
        /// </summary>
        private void CleanupOnFinalize()
        {
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !"+"LcOpAnimSet"+" should be supressed for eDOES_NOT_OWN");
            }
            wrapper_cleanup(true);
        }
        #endregion /* nwcg_61 */
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // A false flag means the finalizer is running. In both branches the finally block runs
            // base.Dispose even if the cleanup step throws.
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

    }; // LcOpAnimSet
}// namespace PelvoTor.clr
