/*
 * Builds a native composite validator, either empty or from two existing validators, and lets more
 * validators be added afterwards. Managed validator arguments are turned into their native
 * handles, and null becomes a null pointer. The composite's memory comes from LcUMemoryAllocate
 * with default alignment, and the same construct-then-nwiInit sequence attaches it as owned.
 * nwiRef switches the wrapper to reference mode and increments the reference counter kept in the
 * native LcUOptionValidator base.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
    unsafe public class LcUOptCompositeValidator: LcUOptionValidator
    {
        /// <summary>
        /// base(null) starts the LcUOptionValidator base without a native object, and nwiInit
        /// supplies it after construction.
        /// </summary>
        unsafe public LcUOptCompositeValidator(LcUOptionValidator first, LcUOptionValidator second): base(null)
        {
            bool initialized = false;
            try
            {
                // Only the native handles of first and second are passed on, and this wrapper
                // keeps no field for the managed objects.
                global::LcUOptionValidator* p_first = null;
                if (first != null)
                    p_first = (global::LcUOptionValidator*) first.Handle.ToPointer();
                global::LcUOptionValidator* p_second = null;
                if (second != null)
                    p_second = (global::LcUOptionValidator*) second.Handle.ToPointer();
                // The size comes from the native composite struct and uses default alignment.
                global::LcUOptCompositeValidator* _this = (global::LcUOptCompositeValidator*) NWBaseInternal.LcUMemoryAllocate((uint)sizeof(global::LcUOptCompositeValidator), LcUMemory.Alignment.eDEFAULT);
                global::LcUOptCompositeValidator* result = null;
                bool constructed = false;
                try
                {
                    if (_this != null)
                        result = NWBaseInternal.__CPPCTOR(_this, p_first, p_second);
                    // Stays false if the native constructor throws, and the finally block below
                    // then releases _this.
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        NWBaseInternal.OperatorDelete(_this);
                }
                // Marks the object as owned with no manager.
                nwiInit(result, NWInit.EPtrType.eOWN, null);
                initialized = true;
            }
            finally
            {
                if (!initialized)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Creates a composite with no validators, which AddValidator can add to later.
        /// </summary>
        unsafe public LcUOptCompositeValidator(): base(null)
        {
            bool initialized = false;
            try
            {
                global::LcUOptCompositeValidator* _this = (global::LcUOptCompositeValidator*) NWBaseInternal.LcUMemoryAllocate((uint)sizeof(global::LcUOptCompositeValidator), LcUMemory.Alignment.eDEFAULT);
                global::LcUOptCompositeValidator* result = null;
                bool constructed = false;
                try
                {
                    if (_this != null)
                        result = NWBaseInternal.__CPPCTOR(_this);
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
                if (!initialized)
                    base.Dispose(true);
            }
        }

        public LcUOptCompositeValidator(System.ValueType init):base(init)
        {
        }

        unsafe public static NWBase nwiFactory(System.ValueType init)
        {
            return new LcUOptCompositeValidator(init);
        }

        unsafe public void AddValidator(LcUOptionValidator validator)
        {
            // The base runtime checks run before the native pointer is read.
            nwiRuntimeChecks(false);
            global::LcUOptCompositeValidator* ptr_this = NativePtr;
            global::LcUOptionValidator* p_validator = null;
            // A null validator is passed to native code as a null pointer.
            if (validator != null)
                p_validator = (global::LcUOptionValidator*) validator.Handle.ToPointer();
            ptr_this->AddValidator(p_validator);
            // Keeps this wrapper reachable until the native call has returned, so finalization
            // cannot run _Destruct while ptr_this is still in use.
            GC.KeepAlive(this);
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
            return "LcUOptCompositeValidator";
        }

        unsafe override protected void nwiRef()
        {
            // Switching to eREF means finalization still goes through _Destruct and
            // wrapper_cleanup(true), because only eDOES_NOT_OWN is rejected there.
            m_nwi_ptr_type = NWInit.EPtrType.eREF;
            // The counter is a field of the LcUOptionValidator base, so the pointer is cast to the
            // base type before it is incremented.
            global::LcUOptionValidator* self = (global::LcUOptionValidator*) nwiXPtr();
            ++self->m_references;
        }

        unsafe protected global::LcUOptCompositeValidator* nwiXPtr()
        {
            return (global::LcUOptCompositeValidator*) m_nwi_ptr;
        }

        unsafe protected global::LcUOptCompositeValidator* NativePtr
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
            // Throws if a non-owning wrapper reaches finalization, instead of cleaning up.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
                throw new LorravexException("Internal error: !LcUOptCompositeValidator should be supressed for eDOES_NOT_OWN");
            wrapper_cleanup(true);
        }

        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool m)
        {
            // Explicit disposal and finalization each end in base.Dispose through a finally block.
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
