/*
 * Wraps a 4x4 matrix of doubles held in 128 bytes of native memory and forwards most queries and
 * edits to native functions. Each instance method first runs nwiRuntimeChecks(false) and then
 * reads the owned pointer through NativePtr. It converts wrapper arguments to their native
 * handles, with null becoming a null pointer, and calls the native routine. It then keeps this
 * wrapper reachable until the call has returned. Construction, the pointer-to-wrapper lookup in
 * nwiCreator and the two-way Dispose follow the same pattern as the other wrappers in this
 * namespace.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
    public class
    LcLMatrix4f: NWBase
    {
        public unsafe LcLMatrix4f(double e00, double e01, double e02, double e03, double e10, double e11, double e12, double e13, double e20, double e21, double e22, double e23, double e30, double e31, double e32, double e33) :
        base(null)
        {
            try{
            // Sixteen 8-byte doubles fill the 128 bytes. Element eRC is stored at index 4*R+C, so
            // e23 lands at 4*2+3 = 11 and e30 at 12.
            NativeMethods.NW_LcLMatrix4f* memory = (NativeMethods.NW_LcLMatrix4f*)NativeMethods.nwframe_malloc(128);
            NativeMethods.NW_LcLMatrix4f* native;
            try{
            if (memory != null)
            { ((double*)memory)[0] = e00;
            ((double*)memory)[1] = e01;
            ((double*)memory)[2] = e02;
            ((double*)memory)[3] = e03;
            ((double*)memory)[4] = e10;
            ((double*)memory)[5] = e11;
            ((double*)memory)[6] = e12;
            ((double*)memory)[7] = e13;
            ((double*)memory)[8] = e20;
            ((double*)memory)[9] = e21;
            ((double*)memory)[10] = e22;
            ((double*)memory)[11] = e23;
            ((double*)memory)[12] = e30;
            ((double*)memory)[13] = e31;
            ((double*)memory)[14] = e32;
            ((double*)memory)[15] = e33;
              native = memory;
            }
            else
            { native = null;
            }
            }
            catch //*partial
            {
                // Frees the allocation only if an exception escapes before nwiInit takes
                // ownership. The rethrow then reaches the outer handler, which disposes the base
                // part.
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
        }//  LcLMatrix4f

        public unsafe LcLMatrix4f() :
        base(null)
        {
            try{
            // Unlike the sixteen-value constructor, this writes nothing to the buffer. The matrix
            // holds whatever nwframe_malloc returned until MakeIdentity or another native call
            // sets it.
            NativeMethods.NW_LcLMatrix4f* memory = (NativeMethods.NW_LcLMatrix4f*)NativeMethods.nwframe_malloc(128);
            NativeMethods.NW_LcLMatrix4f* native;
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
        }//  LcLMatrix4f

        public  LcLMatrix4f(System.ValueType init):
        base(init)
        {
        }

        public static NWBase
        nwiFactory(System.ValueType init)
        {
            return new LcLMatrix4f(init);
        }

     // Member Functions

        public unsafe void
        GetLinear(LcLMatrix3f  m)
        {
            // Checks run before the native pointer is read. m's handle is passed as the second
            // argument, and a null m reaches the native call as a null pointer.
            nwiRuntimeChecks(false);

            NativeMethods.NW_LcLMatrix4f* args_0 = NativePtr;
            NativeMethods.NW_LcLMatrix3f* args_1 = null; 
            if( m != null ) {
            args_1 = (NativeMethods.NW_LcLMatrix3f*)(void *) m.Handle;
            }
            NativeMethods.nw_LcLMatrix4f_GetLinear(args_0,  args_1);
            // Keeps this wrapper from being finalized, which would release its native memory,
            // while nw_LcLMatrix4f_GetLinear may still be using the pointer.
            GC.KeepAlive(this);
        }

        // Object
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool
        Equals(object obj)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool
        IsIdentity()
        {
            nwiRuntimeChecks(false);

            NativeMethods.NW_LcLMatrix4f* args_0 = NativePtr;
            // The native result is an int and any nonzero value means true: 0 gives false, while 1
            // or -1 give true.
            int  isIdentity = NativeMethods.nwa_LcLMatrix4f_isIdentity(args_0);
            GC.KeepAlive(this);
            return (isIdentity==0)? false:true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool
        IsZero()
        {
            nwiRuntimeChecks(false);

            NativeMethods.NW_LcLMatrix4f* args_0 = NativePtr;
            int  isZero = NativeMethods.nwa_LcLMatrix4f_isZero(args_0);
            GC.KeepAlive(this);
            return (isZero==0)? false:true;
        }

        public unsafe void
        MakeIdentity()
        {
            nwiRuntimeChecks(false);

            NativeMethods.NW_LcLMatrix4f* args_0 = NativePtr;
            // Edits this matrix's native memory in place; no new wrapper is created.
            NativeMethods.nw_LcLMatrix4f_MakeIdentity(args_0);
            GC.KeepAlive(this);
        }

        // Some utilities
        public unsafe void
        Factor(LcLVec3f s, LcLRotation3f so, LcLRotation3f r, LcLVec3f t)
        {
            nwiRuntimeChecks(false);

            NativeMethods.NW_LcLMatrix4f* args_0 = NativePtr;
            // The four wrappers are passed as native handles in the order s, so, r, t. Any null
            // argument becomes a null pointer rather than an error on this side.
            NativeMethods.NW_LcLVec3f* args_1 = null; 
            if( s != null ) {
            args_1 = (NativeMethods.NW_LcLVec3f*)(void *) s.Handle;
            }
            NativeMethods.NW_LcLRotation3f* args_2 = null; 
            if (so != null) {
            args_2 = (NativeMethods.NW_LcLRotation3f*)(void *) so.Handle;
            }
            NativeMethods.NW_LcLRotation3f* args_3 = null; 
            if (r != null) {
            args_3 = (NativeMethods.NW_LcLRotation3f*)(void *) r.Handle;
            }
            NativeMethods.NW_LcLVec3f* args_4 = null; 
            if( t != null ) {
            args_4 = (NativeMethods.NW_LcLVec3f*)(void *) t.Handle;
            }
            NativeMethods.nw_LcLMatrix4f_Factor(args_0,  args_1,
   args_2,
   args_3,
  args_4);
            GC.KeepAlive(this);
        }

        public unsafe void
        Factor(LcLVec3f s, LcLRotation3f so, LcLRotation3f r, LcLVec3f t, LcLMatrix4f p)
        {
            nwiRuntimeChecks(false);

            NativeMethods.NW_LcLMatrix4f* args_0 = NativePtr;
            NativeMethods.NW_LcLMatrix4f* args_1 = null; 
            if( p != null ) {
            args_1 = (NativeMethods.NW_LcLMatrix4f*)(void *) p.Handle;
            }
            NativeMethods.NW_LcLVec3f* args_2 = null; 
            if( s != null ) {
            args_2 = (NativeMethods.NW_LcLVec3f*)(void *) s.Handle;
            }
            NativeMethods.NW_LcLRotation3f* args_3 = null; 
            if (so != null) {
            args_3 = (NativeMethods.NW_LcLRotation3f*)(void *) so.Handle;
            }
            NativeMethods.NW_LcLRotation3f* args_4 = null; 
            if (r != null) {
            args_4 = (NativeMethods.NW_LcLRotation3f*)(void *) r.Handle;
            }
            NativeMethods.NW_LcLVec3f* args_5 = null; 
            if( t != null ) {
            args_5 = (NativeMethods.NW_LcLVec3f*)(void *) t.Handle;
            }

            // Both calls take this matrix's pointer. FactorProjection with p runs first, and then
            // Factor receives s, so, r and t exactly as the four-argument overload passes them.
            NativeMethods.nw_LcLMatrix4f_FactorProjection(args_0,  args_1);
            NativeMethods.nw_LcLMatrix4f_Factor(args_0,  args_2,
   args_3,
  args_4,
   args_5);
            GC.KeepAlive(this);
        }

        public static unsafe LcLMatrix4f
        nwiCreator(IntPtr ptr_in, sbyte *ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            NativeMethods.NW_LcLMatrix4f *p = (NativeMethods.NW_LcLMatrix4f *)(ptr_in.ToPointer());
            if( p == null )
                return null;
            // Only eDOES_NOT_OWN and eREF keep the manager; other types, such as eOWN, reach the
            // factory with a null manager.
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
                    // The native type name of p is tried first, then the caller's name from
                    // ptr_name's third character. If both lookups return null, so does this
                    // method.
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
               result = FactoryDict.Factory(nonAssem, nwi_init);
               if( result == null )
               {
                   return null;
               }
           }
            // The cast throws InvalidCastException if the factory registered under that name
            // builds something that is not an LcLMatrix4f.
            return (LcLMatrix4f)result;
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
            return "LcLMatrix4f";
        }

    /*Protected */
        private protected unsafe NativeMethods.NW_LcLMatrix4f *
        nwiXPtr()
        {
            return (NativeMethods.NW_LcLMatrix4f *)m_nwi_ptr;
        }

    
        private protected unsafe NativeMethods.NW_LcLMatrix4f * NativePtr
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
            // A finalizer that reaches a pointer the wrapper never owned reports an internal error
            // instead of releasing it.
            if( NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type ) 
                throw new LorravexException( "Internal error: !LcLMatrix4f" 
                + " should be supressed for eDOES_NOT_OWN" );
            wrapper_cleanup(true);
        }

        protected override void
        Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Disposing passes false to wrapper_cleanup, and finalizing passes true. The finally
            // blocks make base.Dispose run even when cleanup or the ownership check throws.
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
