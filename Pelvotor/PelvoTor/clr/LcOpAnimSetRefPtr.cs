/*
 * Wraps a four-byte native value for managed code. The parameterless constructor allocates that
 * value, zeroes it and registers it as owned. The other constructor and nwiFactory wrap a value
 * that already exists. nwiCreator turns a raw pointer and a type name into a wrapper, picking the
 * concrete class through FactoryDict by name. Disposal splits into an explicit path and a
 * finalizer path, and each ends in base class disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using PelvoTor;
namespace PelvoTor.clr
{
    public class LcOpAnimSetRefPtr : NWBase {
        /// <summary>
        /// Allocates 4 bytes with Module1.@new, writes 0 into them as one int, and hands the block
        /// to nwiInit as eOWN with no manager. A null allocation is not treated as a failure, so
        /// nwiInit then receives a null pointer.
        /// </summary>
        public unsafe LcOpAnimSetRefPtr() : base((System.ValueType)null)
        {
            bool __nwi_success = false;
            try
            {
                cw * __nwi_ptr_in = ( cw* ) Module1.@new(4u);
                bool __nwi_mem_success = false;
                cw * __nwi_ret;
                try
                {
                    if (__nwi_ptr_in != null)
                    {
                        *( int * )__nwi_ptr_in = 0;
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
                    // The flag is set on both branches, so the block is freed only when an
                    // exception occurs before either branch finishes. After a normal run the
                    // wrapper owns the memory.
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
                // If nwiInit throws, the partly built wrapper is disposed before the exception
                // leaves the constructor.
                if(!__nwi_success)
                {
                    base.Dispose(true);
                }
            }

        }

        public LcOpAnimSetRefPtr(System.ValueType init) : base(init){ }

        public static new NWBase nwiFactory(System.ValueType init )
        {
            return new LcOpAnimSetRefPtr(init);
        }
            /// <summary>
            /// Returns null for a null pointer. Otherwise it fills an NWInit with the pointer, its
            /// ownership type and the manager, then asks FactoryDict for a wrapper. The manager is
            /// passed only for eDOES_NOT_OWN and eREF.
            /// </summary>
            public static unsafe LcOpAnimSetRefPtr nwiCreator(IntPtr ptr_in,
                                        sbyte  *ptr_name,
                                        NWInit.EPtrType ptr_type, IObjectManager manager)
            {
                NWBase ret;
                cw * casted = (cw*) ptr_in.ToPointer();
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
                // Both names skip the first two chars of ptr_name. The first comes from
                // Module1.cxb applied to the native pointer, the second straight from ptr_name.
                // For example, if the chars after the first two spell LcOpAnimSetRefPtr, the
                // fallback key becomes PelvoTor.clr.LcOpAnimSetRefPtr.
                string sdestName = "PelvoTor.clr." +new string(Module1.cxb( casted, ptr_name +2 ) );
                string cx = "PelvoTor.clr."+new string( ptr_name +2);
                ret = FactoryDict.Factory(sdestName, init) ;
                // The name built from the pointer is tried first. The name taken from ptr_name is
                // used only when that lookup gives null, and null is returned if both fail.
                if (ret == null)
                {
                    ret = FactoryDict.Factory(cx, init) ;
                    if ( null == ret )
                        return null;
                }
                // An explicit cast, so a factory result of an unrelated class throws
                // InvalidCastException rather than giving null.
                return ( LcOpAnimSetRefPtr ) ret;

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
            return "LcOpAnimSetRefPtr";    
        }
        protected  unsafe cw* nwiXPtr()
        {
            return ( cw * ) m_nwi_ptr;
        }

        protected unsafe cw * NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }


        #region nwcg_71
        private void CleanupOnDispose()
        {
            wrapper_cleanup(false);
        }
        #endregion /* nwcg_71 */

        #region nwcg_72
        /// <summary>
        /// Runs only during finalization. An eDOES_NOT_OWN wrapper throws here before
        /// wrapper_cleanup is reached.
        /// </summary>
        private void CleanupOnFinalize()
        {
            if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !"+"LcOpAnimSetRefPtr"+" should be supressed for eDOES_NOT_OWN");
            }
            wrapper_cleanup(true);
        }
        #endregion /* nwcg_72 */
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The false flag marks the finalizer path. Each branch runs base.Dispose in a finally
            // block, so base cleanup still happens when the local cleanup throws.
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

    }; // LcOpAnimSetRefPtr
}// namespace PelvoTor.clr
