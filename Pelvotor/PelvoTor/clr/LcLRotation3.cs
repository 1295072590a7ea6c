/*
 * Wraps four doubles in 32 bytes of native memory and treats them as a rotation whose identity
 * value is (0, 0, 0, 1). Setting, testing, inverting and resetting work directly on those doubles
 * from managed code. Angle setup, axis queries, normalization and equality go through native
 * routines. Ownership, the pointer-to-wrapper lookup in nwiCreator and the split between explicit
 * disposal and finalization match the matrix wrappers.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
    public class
    LcLRotation3f: NWBase
    {
        public unsafe LcLRotation3f(double a, double b, double c, double d) :
        base(null)
        {
            try{
            // The 32 bytes hold a, b, c and d at indices 0 to 3, the same slots that SetValue
            // writes and IsIdentity reads.
            NativeMethods.NW_LcLRotation3f* memory = (NativeMethods.NW_LcLRotation3f*)NativeMethods.nwframe_malloc(32);
            NativeMethods.NW_LcLRotation3f* native;
            try{
            if (memory != null)
            { ((double*)memory)[0] = a;
            ((double*)memory)[1] = b;
            ((double*)memory)[2] = c;
            ((double*)memory)[3] = d;
              native = memory;
            }
            else
            { native = null;
            }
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
        }//  LcLRotation3f

        public unsafe LcLRotation3f() :
        base(null)
        {
            try{
            // Nothing is written here, so the value is undefined until SetValue, MakeIdentity or a
            // native setter fills it.
            NativeMethods.NW_LcLRotation3f* memory = (NativeMethods.NW_LcLRotation3f*)NativeMethods.nwframe_malloc(32);
            NativeMethods.NW_LcLRotation3f* native;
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
        }//  LcLRotation3f

        public  LcLRotation3f(System.ValueType init):
        base(init)
        {
        }

        public static NWBase
        nwiFactory(System.ValueType init)
        {
            return new LcLRotation3f(init);
        }

     // Member Functions

        public unsafe double
        GetValue(LcLUnitVec3f  axis)
        {
            nwiRuntimeChecks(false);

            NativeMethods.NW_LcLRotation3f* args_0 = NativePtr;
            // A null axis reaches the native call as a null pointer, and the returned double comes
            // straight from nwd_LcLRotation3f_GetValue.
            NativeMethods.NW_LcLUnitVec3f* args_1 = null; 
            if( axis != null ) {
            args_1 = (NativeMethods.NW_LcLUnitVec3f*)(void *) axis.Handle;
            }
            return NativeMethods.nwd_LcLRotation3f_GetValue(args_0,  args_1);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool
        IsIdentity()
        {
            nwiRuntimeChecks(false);

            NativeMethods.NW_LcLRotation3f* args_0 = NativePtr;
            bool isIdentity;
            
                // This is an exact floating-point comparison with no tolerance. (0, 0, 0, 1)
                // counts as identity, but (0, 0, 0, -1) and (1e-17, 0, 0, 1) do not.
                if (((double *)args_0)[0] == (double)(0) &&
    ((double *)args_0)[1] == (double)(0) &&
    ((double *)args_0)[2] == (double)(0) &&
    ((double *)args_0)[3] == (double)(1)) isIdentity = true;
    else isIdentity = false;
            return isIdentity;
        }

        public unsafe void
        SetValue(double a, double b, double c, double d)
        {
            nwiRuntimeChecks(false);

            // Writes the four values straight into native memory with no normalization, so a later
            // IsIdentity compares exactly what was stored.
            NativeMethods.NW_LcLRotation3f* args_0 = NativePtr;
            ((double *)args_0)[0] = a;
            ((double *)args_0)[1] = b;
            ((double *)args_0)[2] = c;
            ((double *)args_0)[3] = d;
            GC.KeepAlive(this);
        }

        public unsafe void
        SetEulerXYZ(double x, double y, double z)
        {
            nwiRuntimeChecks(false);

            NativeMethods.NW_LcLRotation3f* args_0 = NativePtr;
            // The three angles go unchanged to the native routine, together with this rotation's
            // pointer.
            NativeMethods.nw_LcLRotation3f_SetEulerXYZ(args_0, x, y, z);
            GC.KeepAlive(this);
        }

        public unsafe void
        Invert()
        {
            nwiRuntimeChecks(false);

            // Negates the first three doubles and leaves the fourth alone. For example, (0.6, 0,
            // 0, 0.8) becomes (-0.6, 0, 0, 0.8), and the identity (0, 0, 0, 1) maps to itself.
            NativeMethods.NW_LcLRotation3f* args_0 = NativePtr;
            ((double *)args_0)[0] = -((double *)args_0)[0];
            ((double *)args_0)[1] = -((double *)args_0)[1];
            ((double *)args_0)[2] = -((double *)args_0)[2];
            GC.KeepAlive(this);
        }

        // Operators
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe static bool
        operator ==(LcLRotation3f arg1,LcLRotation3f arg2)
        {
            // Null handling stays in managed code: two nulls are equal, and exactly one null is
            // unequal. Only two live wrappers reach the native comparison, whose nonzero int means
            // equal. The is-object test and the object casts avoid calling this operator
            // recursively.
            if (!(arg1 is object)) return((object)arg2 == null);
            else if ((object)arg2 == null) return (false);
            int op_Result;
            op_Result = NativeMethods.nwb_LcLRotation3f_operator_equals(arg1.nwiXPtr() ,arg2.nwiXPtr());
            return (op_Result==0)? false:true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool
        operator !=(LcLRotation3f arg1,LcLRotation3f arg2)
        {
            // Defined through ==, so the null cases match it exactly.
            return !(arg1 == arg2);
        }

        public unsafe void
        MakeIdentity()
        {
            nwiRuntimeChecks(false);

            // Gives the same result as SetValue(0, 0, 0, 1); the order of the writes does not
            // matter.
            NativeMethods.NW_LcLRotation3f* args_0 = NativePtr;
            ((double *)args_0)[2] = 0;
            ((double *)args_0)[1] = 0;
            ((double *)args_0)[0] = 0;
            ((double *)args_0)[3] = 1;
            GC.KeepAlive(this);
        }

        public unsafe void
        Normalize()
        {
            nwiRuntimeChecks(false);

            NativeMethods.NW_LcLRotation3f* args_0 = NativePtr;
            // Runs in native code on this rotation's own memory; no new object is returned.
            NativeMethods.nw_LcLRotation3f_Normalize(args_0);
            GC.KeepAlive(this);
        }

        public unsafe static LcLRotation3f
        nwiCreator(IntPtr ptr_in, sbyte *ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            NativeMethods.NW_LcLRotation3f *p = (NativeMethods.NW_LcLRotation3f *)(ptr_in.ToPointer());
            if( p == null )
                return null;
            // eDOES_NOT_OWN and eREF keep the manager, and every other ownership type drops it.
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
                    // The runtime type name from the native side is the first key, and the
                    // caller's name from ptr_name's third character is the fallback. Null comes
                    // back when neither is registered.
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
            return (LcLRotation3f)result;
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
            return "LcLRotation3f";
        }

    /*Protected */
        private protected unsafe NativeMethods.NW_LcLRotation3f *
        nwiXPtr()
        {
            return (NativeMethods.NW_LcLRotation3f *)m_nwi_ptr;
        }

    
        private protected unsafe NativeMethods.NW_LcLRotation3f * NativePtr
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
            // Finalizing a non-owned pointer raises LorravexException, and base.Dispose(false)
            // still runs through the finally in Dispose.
            if( NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type ) 
                throw new LorravexException( "Internal error: !LcLRotation3f" 
                + " should be supressed for eDOES_NOT_OWN" );
            wrapper_cleanup(true);
        }

        protected override void
        Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Explicit disposal uses wrapper_cleanup(false) and finalization uses
            // wrapper_cleanup(true). Each is followed by base.Dispose with the same flag, even on
            // failure.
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
