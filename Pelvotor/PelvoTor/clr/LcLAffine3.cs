/*
 * Wraps a natively allocated LcLAffine3f block in a managed NWBase object, either by allocating
 * and owning 96 bytes itself or by adopting state passed in as a value type. nwiCreator turns a
 * raw native pointer into the most specific registered wrapper through FactoryDict. Dispose sends
 * explicit disposal and finalization to different cleanup calls. The pointer lives in the base
 * field m_nwi_ptr and is read back typed through NativePtr.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
    public class
    LcLAffine3f: NWBase
    {
        public unsafe LcLAffine3f() :
        base(null)
        {
            try{
            // Nothing is written to the buffer, so its contents are whatever nwframe_malloc
            // returns. The outer try tears down the half-built base object if anything below
            // fails, then lets the exception continue.
            NativeMethods.NW_LcLAffine3f* memory = (NativeMethods.NW_LcLAffine3f*)NativeMethods.nwframe_malloc(96);
            NativeMethods.NW_LcLAffine3f* native;
            try{
              native = memory;
            }
            catch //*partial
            {
                if(memory != null)
                NativeMethods.nwframe_internal_free(memory);
                throw;
            }
            // eOWN records that this wrapper holds the memory, so the finalizer path in Dispose
            // does not raise the eDOES_NOT_OWN error.
            nwiInit(native, NWInit.EPtrType.eOWN, null);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }//  LcLAffine3f

        /// <summary>
        /// Adopts the state in init through the base constructor without allocating; nwiFactory
        /// builds instances this way.
        /// </summary>
        public  LcLAffine3f(System.ValueType init):
        base(init)
        {
        }

        public static NWBase
        nwiFactory(System.ValueType init)
        {
            return new LcLAffine3f(init);
        }

        public static unsafe LcLAffine3f
        nwiCreator(IntPtr ptr_in, sbyte *ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            NativeMethods.NW_LcLAffine3f *p = (NativeMethods.NW_LcLAffine3f *)(ptr_in.ToPointer());
            if( p == null )
                return null;
            // Only eDOES_NOT_OWN and eREF pointers keep the manager; any other ownership type
            // clears it before the factory sees it.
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
                    // Asks the native side for the runtime type name of p, with ptr_name read from
                    // its third character onward. That dynamic name is tried first, so a more
                    // specific registered wrapper wins over the static one.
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
               // Falls back to the caller's name; if neither name is registered, null is returned.
               // The final cast throws InvalidCastException if the factory built an unrelated
               // type.
               result = FactoryDict.Factory(nonAssem, nwi_init);
               if( result == null )
               {
                   return null;
               }
           }
            return (LcLAffine3f)result;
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
            return "LcLAffine3f";
        }

    /*Protected */
        private protected unsafe NativeMethods.NW_LcLAffine3f *
        nwiXPtr()
        {
            return (NativeMethods.NW_LcLAffine3f *)m_nwi_ptr;
        }

    
        private protected unsafe NativeMethods.NW_LcLAffine3f * NativePtr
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
            if( NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type ) 
                throw new LorravexException( "Internal error: !LcLAffine3f" 
                + " should be supressed for eDOES_NOT_OWN" );
            wrapper_cleanup(true);
        }

        protected override void
        Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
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
