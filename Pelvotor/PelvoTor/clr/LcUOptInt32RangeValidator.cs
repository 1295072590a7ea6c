/*
 * Builds a native validator from an int minimum and maximum, using the shared allocate, construct,
 * free-on-failure and owned nwiInit sequence. The value-type constructor and nwiFactory wrap
 * native objects that already exist instead of allocating. nwiRef switches to reference mode and
 * increments the counter held in the native LcUOptionValidator base.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
    unsafe public class LcUOptInt32RangeValidator: LcUOptionValidator
    {
        /// <summary>
        /// min and max are passed on unchanged, and the managed side does not check that min is at
        /// most max.
        /// </summary>
        unsafe public LcUOptInt32RangeValidator(int min, int max): base(null)
        {
            bool initialized = false;
            try
            {
                // Allocates exactly the native struct's size with default alignment. A null result
                // skips the native constructor.
                global::LcUOptInt32RangeValidator* _this = (global::LcUOptInt32RangeValidator*) NWBaseInternal.LcUMemoryAllocate((uint)sizeof(global::LcUOptInt32RangeValidator), LcUMemory.Alignment.eDEFAULT);
                global::LcUOptInt32RangeValidator* result = null;
                bool constructed = false;
                try
                {
                    if (_this != null)
                        result = NWBaseInternal.__CPPCTOR(_this, min, max);
                    // Stays false if the native constructor throws, and the finally block below
                    // then releases the raw allocation.
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        NWBaseInternal.OperatorDelete(_this);
                }
                nwiInit(result, NWInit.EPtrType.eOWN, null);
                initialized = true;
            }
            finally
            {
                // If any step before this point threw, the partly built wrapper disposes its base
                // state.
                if (!initialized)
                    base.Dispose(true);
            }
        }

        public LcUOptInt32RangeValidator(System.ValueType init):base(init)
        {
        }

        unsafe public static NWBase nwiFactory(System.ValueType init)
        {
            return new LcUOptInt32RangeValidator(init);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public override bool Equals(object obj)
        {
            return false;
        }

        unsafe public override void nwAssign(object obj)
        {
        }

        unsafe public override object nwCopy()
        {
            return null;
        }

        unsafe public override string nwType()
        {
            return "LcUOptInt32RangeValidator";
        }

        unsafe override protected void nwiRef()
        {
            m_nwi_ptr_type = NWInit.EPtrType.eREF;
            // Casts to the LcUOptionValidator base because that is where the reference counter
            // lives.
            global::LcUOptionValidator* self = (global::LcUOptionValidator*) nwiXPtr();
            ++self->m_references;
        }

        unsafe protected global::LcUOptInt32RangeValidator* nwiXPtr()
        {
            return (global::LcUOptInt32RangeValidator*) m_nwi_ptr;
        }

        unsafe protected global::LcUOptInt32RangeValidator* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        unsafe void _Dispose(bool m)
        {
            wrapper_cleanup(false);
        }

        unsafe void _Destruct()
        {
            // Finalizing a non-owning wrapper throws instead of calling wrapper_cleanup(true).
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
                throw new LorravexException("Internal error: !LcUOptInt32RangeValidator should be supressed for eDOES_NOT_OWN");
            wrapper_cleanup(true);
        }

        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool m)
        {
            // m true means explicit disposal and false means finalization, and base.Dispose runs
            // in a finally block either way.
            if (m)
            {
                try
                {
                    _Dispose(m);
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Destruct();
                }
                finally
                {
                    base.Dispose(m);
                }
            }
        }
    }
}
