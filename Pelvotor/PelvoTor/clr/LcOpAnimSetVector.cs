/*
 * Wraps a twelve-byte native block that managed code treats as a vector. The parameterless
 * constructor allocates it, zeroes all three ints and registers it as owned. nwiFactory wraps an
 * existing block from an init value. nwiCreator maps a raw pointer and a type name to a wrapper
 * through FactoryDict, trying two names in turn. Explicit disposal and finalization take separate
 * cleanup routes, each finishing with base class disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using PelvoTor;
namespace PelvoTor.clr
{
    public class LcOpAnimSetVector : NWBase {
        /// <summary>
        /// Allocates 12 bytes with Module1.@new and writes 0 into the ints at offsets 0, 4 and 8,
        /// so the block starts with every int cleared. It is then registered as eOWN. A null
        /// allocation is passed on to nwiInit as a null pointer instead of raising an error.
        /// </summary>
        public unsafe LcOpAnimSetVector() : base((System.ValueType)null)
        {
            bool __nwi_success = false;
            try
            {
                cv * __nwi_ptr_in = ( cv* ) Module1.@new(12u);
                bool __nwi_mem_success = false;
                cv * __nwi_ret;
                try
                {
                    if (__nwi_ptr_in != null)
                    {
                        *(( int * )( ( byte * )__nwi_ptr_in + 0 )) = 0;
                        *(( int * )( ( byte * )__nwi_ptr_in + 4 )) = 0;
                        *(( int * )( ( byte * )__nwi_ptr_in + 8 )) = 0;
                        __nwi_ret = __nwi_ptr_in;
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
                    // Set on both paths above, so the raw block is released only if an exception
                    // cut the try short.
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
                // A throw from nwiInit leaves the success flag false, and the partly built wrapper
                // is disposed.
                if(!__nwi_success)
                {
                    base.Dispose(true);
                }
            }

        }

        public LcOpAnimSetVector(System.ValueType init) : base(init){ }

        public static new NWBase nwiFactory(System.ValueType init )
        {
            return new LcOpAnimSetVector(init);
        }
            /// <summary>
            /// Gives null for a null pointer. A non-null pointer is wrapped through FactoryDict.
            /// Only eDOES_NOT_OWN and eREF keep the caller's manager; every other ownership type
            /// goes in with a null manager.
            /// </summary>
            public static unsafe LcOpAnimSetVector nwiCreator(IntPtr ptr_in,
                                        sbyte  *ptr_name,
                                        NWInit.EPtrType ptr_type, IObjectManager manager)
            {
                NWBase ret;
                cv * casted = (cv*) ptr_in.ToPointer();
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
                // Module1.cxb returns for this pointer, the second uses ptr_name itself. If the
                // chars after the first two read LcOpAnimSetVector, the second key is
                // PelvoTor.clr.LcOpAnimSetVector.
                string sdestName = "PelvoTor.clr." +new string(Module1.cxb( casted, ptr_name +2 ) );
                string cx = "PelvoTor.clr."+new string( ptr_name +2);
                ret = FactoryDict.Factory(sdestName, init) ;
                // The fallback lookup runs only when the first key gives no wrapper, and null
                // comes back when neither key does.
                if (ret == null)
                {
                    ret = FactoryDict.Factory(cx, init) ;
                    if ( null == ret )
                        return null;
                }
                // An explicit cast, so a factory product of another unrelated class throws
                // InvalidCastException.
                return ( LcOpAnimSetVector ) ret;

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
            return "LcOpAnimSetVector";    
        }
        protected  unsafe cv* nwiXPtr()
        {
            return ( cv * ) m_nwi_ptr;
        }

        protected unsafe cv * NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }


        #region nwcg_69
        private void CleanupOnDispose()
        {
            wrapper_cleanup(false);
        }
        #endregion /* nwcg_69 */

        #region nwcg_70
        /// <summary>
        /// Called only by the finalizer branch of Dispose. For eDOES_NOT_OWN it throws before
        /// wrapper_cleanup.
        /// </summary>
        private void CleanupOnFinalize()
        {
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !"+"LcOpAnimSetVector"+" should be supressed for eDOES_NOT_OWN");
            }
            wrapper_cleanup(true);
        }
        #endregion /* nwcg_70 */
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Splits finalization (false) from explicit disposal (true). Each branch runs
            // base.Dispose from a finally block whatever the cleanup does.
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

    }; // LcOpAnimSetVector
}// namespace PelvoTor.clr
