/*
 * Wraps a twelve-byte native block that managed code treats as a vector. The parameterless
 * constructor gets the block from Module1.cwe with default alignment, zeroes its three ints and
 * registers it as owned. nwiFactory wraps an existing block. nwiCreator turns a raw pointer and a
 * type name into a wrapper through FactoryDict, trying a pointer-derived name before the given
 * one. Disposal splits into explicit and finalizer cleanup, each followed by base class disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using PelvoTor;
namespace PelvoTor.clr
{
    public class LcOpAnimationObserverVector : NWBase {
        /// <summary>
        /// Zeroes the ints at offsets 0, 4 and 8, so every int of the block starts cleared. It then
        /// registers the block as eOWN with no manager. A null block from Module1.cwe is registered
        /// as null rather than raising an error.
        /// </summary>
        public unsafe LcOpAnimationObserverVector() : base((System.ValueType)null)
        {
            bool __nwi_success = false;
            try
            {
                cx * __nwi_ptr_in = ( cx* ) Module1.cwe(12u, LcUMemory.Alignment.eDEFAULT);
                bool __nwi_mem_success = false;
                cx * __nwi_ret;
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
                    // Both branches set the flag, so this release through
                    // Module1.___CxxCallUnwindDelDtor with Module1.cru runs only when an exception
                    // interrupts them.
                    if(!__nwi_mem_success)
                    {
                        Module1.___CxxCallUnwindDelDtor(&Module1.cru, __nwi_ptr_in);
                    }
                }
                nwiInit( __nwi_ret , NWInit.EPtrType.eOWN, null);
                __nwi_success = true;
            }
            finally
            {
                // A throw from nwiInit leaves the flag false, and the partly built wrapper is
                // disposed.
                if(!__nwi_success)
                {
                    base.Dispose(true);
                }
            }

        }

        public LcOpAnimationObserverVector(System.ValueType init) : base(init){ }

        public static new NWBase nwiFactory(System.ValueType init )
        {
            return new LcOpAnimationObserverVector(init);
        }
            /// <summary>
            /// Gives null for a null pointer. A non-null pointer is wrapped through FactoryDict.
            /// Only eDOES_NOT_OWN and eREF pass the caller's manager through; every other ownership
            /// type passes null.
            /// </summary>
            public static unsafe LcOpAnimationObserverVector nwiCreator(IntPtr ptr_in,
                                        sbyte  *ptr_name,
                                        NWInit.EPtrType ptr_type, IObjectManager manager)
            {
                NWBase ret;
                cx * casted = (cx*) ptr_in.ToPointer();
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
                // Both keys drop the first two chars of ptr_name. The second is named cxName here,
                // not cx as in the other creators. If the chars after the first two read
                // LcOpAnimationObserverVector, cxName is PelvoTor.clr.LcOpAnimationObserverVector.
                string sdestName = "PelvoTor.clr." +new string(Module1.cxb( casted, ptr_name +2 ) );
                string cxName = "PelvoTor.clr."+new string( ptr_name +2);
                ret = FactoryDict.Factory(sdestName, init) ;
                // cxName is tried only when the pointer-derived key gives no wrapper. Null is
                // returned when both lookups fail.
                if (ret == null)
                {
                    ret = FactoryDict.Factory(cxName, init) ;
                    if ( null == ret )
                        return null;
                }
                // An explicit cast, so a factory result of an unrelated class throws
                // InvalidCastException.
                return ( LcOpAnimationObserverVector ) ret;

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
            return "LcOpAnimationObserverVector";    
        }
        protected  unsafe cx* nwiXPtr()
        {
            return ( cx * ) m_nwi_ptr;
        }

        protected unsafe cx * NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }


        #region nwcg_54
        private void CleanupOnDispose()
        {
            wrapper_cleanup(false);
        }
        #endregion /* nwcg_54 */

        #region nwcg_55
        /// <summary>
        /// Runs only during finalization. For eDOES_NOT_OWN it throws before wrapper_cleanup.
        /// </summary>
        private void CleanupOnFinalize()
        {
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !"+"LcOpAnimationObserverVector"+" should be supressed for eDOES_NOT_OWN");
            }
            wrapper_cleanup(true);
        }
        #endregion /* nwcg_55 */
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The false flag is the finalizer path. In both branches base.Dispose sits in a
            // finally block, so base cleanup always follows.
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

    }; // LcOpAnimationObserverVector
}// namespace PelvoTor.clr
