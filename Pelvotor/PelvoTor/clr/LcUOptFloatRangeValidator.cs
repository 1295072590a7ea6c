/*
 * Builds a native validator from a double minimum and maximum, using the shared sequence:
 * LcUMemoryAllocate, then the native constructor, then nwiInit as owned, with raw memory freed if
 * construction fails. The value-type constructor and nwiFactory wrap native objects that already
 * exist. nwiRef puts the wrapper in reference mode and increments the counter in the native
 * LcUOptionValidator base.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
    unsafe public class LcUOptFloatRangeValidator: LcUOptionValidator
    {
        /// <summary>
        /// min and max go to native code unchanged, and no ordering check is made here.
        /// </summary>
        unsafe public LcUOptFloatRangeValidator(double min, double max): base(null)
        {
            bool initialized = false;
            try
            {
                // The size comes from the native struct. If the allocation returns null, the
                // constructor is skipped and nwiInit gets null.
                global::LcUOptFloatRangeValidator* _this = (global::LcUOptFloatRangeValidator*) NWBaseInternal.LcUMemoryAllocate((uint)sizeof(global::LcUOptFloatRangeValidator), LcUMemory.Alignment.eDEFAULT);
                global::LcUOptFloatRangeValidator* result = null;
                bool constructed = false;
                try
                {
                    if (_this != null)
                        result = NWBaseInternal.__CPPCTOR(_this, min, max);
                    // Set only after the native constructor returns, so a throw leaves it false
                    // and the finally block frees _this.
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
                // Disposes the partly built base if anything before initialized = true threw.
                if (!initialized)
                    base.Dispose(true);
            }
        }

        public LcUOptFloatRangeValidator(System.ValueType init):base(init)
        {
        }

        unsafe public static NWBase nwiFactory(System.ValueType init)
        {
            return new LcUOptFloatRangeValidator(init);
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
            return "LcUOptFloatRangeValidator";
        }

        unsafe override protected void nwiRef()
        {
            m_nwi_ptr_type = NWInit.EPtrType.eREF;
            // The reference counter is part of the LcUOptionValidator layout, so the pointer is
            // cast to that base before the increment.
            global::LcUOptionValidator* self = (global::LcUOptionValidator*) nwiXPtr();
            ++self->m_references;
        }

        unsafe protected global::LcUOptFloatRangeValidator* nwiXPtr()
        {
            return (global::LcUOptFloatRangeValidator*) m_nwi_ptr;
        }

        unsafe protected global::LcUOptFloatRangeValidator* NativePtr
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
            // A non-owning wrapper that reaches finalization throws instead of being cleaned up.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
                throw new LorravexException("Internal error: !LcUOptFloatRangeValidator should be supressed for eDOES_NOT_OWN");
            wrapper_cleanup(true);
        }

        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool m)
        {
            // Both paths end with base.Dispose in a finally block, even when the type's own
            // cleanup throws.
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
