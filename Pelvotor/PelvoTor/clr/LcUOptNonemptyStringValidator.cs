/*
 * Wraps native non-empty-string validators that already exist. It has no constructor that
 * allocates a native object, so instances come only through init values, as nwiFactory shows.
 * nwiRef switches the wrapper to reference mode and increments the counter in the native
 * LcUOptionValidator base.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
    unsafe public class LcUOptNonemptyStringValidator: LcUOptionValidator
    {
        /// <summary>
        /// Only wraps a native object described by init and does not allocate one.
        /// </summary>
        public LcUOptNonemptyStringValidator(System.ValueType init):base(init)
        {
        }

        unsafe public static NWBase nwiFactory(System.ValueType init)
        {
            return new LcUOptNonemptyStringValidator(init);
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
            // This is a fixed name, independent of the actual native object.
            return "LcUOptNonemptyStringValidator";
        }

        unsafe override protected void nwiRef()
        {
            m_nwi_ptr_type = NWInit.EPtrType.eREF;
            // The counter is a field of the LcUOptionValidator base, so the pointer is cast to
            // that type.
            global::LcUOptionValidator* self = (global::LcUOptionValidator*) nwiXPtr();
            ++self->m_references;
        }

        unsafe protected global::LcUOptNonemptyStringValidator* nwiXPtr()
        {
            return (global::LcUOptNonemptyStringValidator*) m_nwi_ptr;
        }

        unsafe protected global::LcUOptNonemptyStringValidator* NativePtr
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
            // A non-owning wrapper must not reach finalization, and if it does, this throws.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
                throw new LorravexException("Internal error: !LcUOptNonemptyStringValidator should be supressed for eDOES_NOT_OWN");
            wrapper_cleanup(true);
        }

        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool m)
        {
            // Each path runs its own cleanup and then base.Dispose in a finally block.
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
