/*
 * Holds a 3x3 matrix of doubles in 72 bytes of native memory behind an NWBase wrapper. The
 * nine-value constructor fills the buffer row by row, and the parameterless one leaves it as
 * allocated. The ValueType constructor, reached through nwiFactory, adopts state prepared
 * elsewhere. nwiCreator maps a native pointer to a wrapper through FactoryDict, and Dispose splits
 * explicit disposal from finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
    public class
    LcLMatrix3f: NWBase
    {
        public unsafe LcLMatrix3f(double e00, double e01, double e02, double e10, double e11, double e12, double e20, double e21, double e22) :
        base(null)
        {
            try{
            // The 72 bytes hold nine 8-byte doubles. Element eRC lands at index 3*R+C, so e12 goes
            // to 3*1+2 = 5 and e20 goes to 6.
            NativeMethods.NW_LcLMatrix3f* memory = (NativeMethods.NW_LcLMatrix3f*)NativeMethods.nwframe_malloc(72);
            NativeMethods.NW_LcLMatrix3f* native;
            try{
            if (memory != null)
            { ((double*)memory)[0] = e00;
            ((double*)memory)[1] = e01;
            ((double*)memory)[2] = e02;
            ((double*)memory)[3] = e10;
            ((double*)memory)[4] = e11;
            ((double*)memory)[5] = e12;
            ((double*)memory)[6] = e20;
            ((double*)memory)[7] = e21;
            ((double*)memory)[8] = e22;
              native = memory;
            }
            else
            { native = null;
            }
            }
            catch //*partial
            {
                // Frees the buffer only when something throws between allocation and nwiInit; once
                // nwiInit has run, the memory belongs to the wrapper.
                if(memory != null)
                NativeMethods.nwframe_internal_free(memory);
                throw;
            }
            nwiInit(native, NWInit.EPtrType.eOWN, null);
            }
            catch
            {
                // The caller never receives this instance, so its base part is disposed before the
                // exception propagates.
                base.Dispose(true);
                throw;
            }
        }//  LcLMatrix3f

        public unsafe LcLMatrix3f() :
        base(null)
        {
            try{
            // Same allocation as above, but no values are written, so the nine doubles are
            // whatever nwframe_malloc returned.
            NativeMethods.NW_LcLMatrix3f* memory = (NativeMethods.NW_LcLMatrix3f*)NativeMethods.nwframe_malloc(72);
            NativeMethods.NW_LcLMatrix3f* native;
            try{
              native = memory;
            }
            catch //*partial
            {
                if(memory != null)
                NativeMethods.nwframe_internal_free(memory);
                throw;
            }
            nwiInit(native, NWInit.EPtrType.eOWN, null);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }//  LcLMatrix3f

        public  LcLMatrix3f(System.ValueType init):
        base(init)
        {
        }

        public static NWBase
        nwiFactory(System.ValueType init)
        {
            return new LcLMatrix3f(init);
        }

        public static unsafe LcLMatrix3f
        nwiCreator(IntPtr ptr_in, sbyte *ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            NativeMethods.NW_LcLMatrix3f *p = (NativeMethods.NW_LcLMatrix3f *)(ptr_in.ToPointer());
            if( p == null )
                return null;
            // The manager is kept only for eDOES_NOT_OWN and eREF; every other ownership type is
            // registered without one.
            switch( ptr_type ) {
            case NWInit.EPtrType.eDOES_NOT_OWN:
            case NWInit.EPtrType.eREF:
                break;
            default:
                manager = null;
                break;
            }
            string assem;
            string search_name;
            {
                unchecked {
                    // Asks the native runtime type of p for its name, skipping the first two
                    // characters of ptr_name. The result, prefixed with PelvoTor.clr., becomes the
                    // first factory key.
                    sbyte * result_ptr = NativeMethods.nwb_getRTTInfo( (void *)p, ptr_name+2 );
                    search_name = new string(result_ptr);
                }
            }
            assem = "PelvoTor.clr." + search_name;
            string nonAssem;
            nonAssem = "PelvoTor.clr." + new string(ptr_name+2);

            NWInit nwi_init;
            nwi_init.m_nwi_ptr	   = p;
            nwi_init.m_nwi_ptr_type   = ptr_type;
            nwi_init.m_nwi_manager	   = manager;
            NWBase result;
           result = FactoryDict.Factory(assem, nwi_init);
           if( result == null )
           {
               // The second attempt uses the caller's static type name; null means no factory is
               // registered under either key.
               result = FactoryDict.Factory(nonAssem, nwi_init);
               if( result == null )
               {
                   return null;
               }
           }
            return (LcLMatrix3f)result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool
        Equals(object obj)
        {
            return false;
        }

        public override void
        nwAssign(object obj)
        {
        }

        public override Object
        nwCopy()
        {
            return null;
        }

        public override string
        nwType()
        {
            return "LcLMatrix3f";
        }

    /*Protected */
        private protected unsafe NativeMethods.NW_LcLMatrix3f *
        nwiXPtr()
        {
            return (NativeMethods.NW_LcLMatrix3f *)m_nwi_ptr;
        }

    
        private protected unsafe NativeMethods.NW_LcLMatrix3f * NativePtr
        {
            get{
                return nwiXPtr();
            }
        }

        private void Destruct()
        {
            wrapper_cleanup(false);
        }
        private void FinalizeNative()
        {
            // Finalizing a wrapper that never owned its pointer is treated as an internal error;
            // owned and eREF pointers go to wrapper_cleanup(true).
            if( NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type ) 
                throw new LorravexException( "Internal error: !LcLMatrix3f" 
                + " should be supressed for eDOES_NOT_OWN" );
            wrapper_cleanup(true);
        }

        protected override void
        Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Explicit disposal calls wrapper_cleanup(false), while finalization calls
            // wrapper_cleanup(true) or throws. In both branches the finally still runs
            // base.Dispose with the same flag.
            if (disposing)
            {
                try{
                Destruct();
                }
                finally{
                base.Dispose(true);
                }
            } else {
                try{
                FinalizeNative();
                }
                finally{
                base.Dispose(false);
                }
            }
        }
    }
}
