/*
 * Wraps a native LcUOptValueEnabler pointer that is handed in as a ValueType init value, and
 * exposes it through nwiXPtr and NativePtr. Equality, assignment and copying are all disabled.
 * Dispose(true) calls wrapper_cleanup(false). Dispose(false), the finalizer path, goes through
 * _Destruct, which calls wrapper_cleanup(true). On both paths base.Dispose runs afterwards.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
    /// <summary>
    /// Wrapper for a native LcUOptValueEnabler; it only wraps existing native pointers.
    /// </summary>
    unsafe public partial class LcUOptValueEnabler: LcUOptionValidator
    {
        public LcUOptValueEnabler(System.ValueType init):base(init)
        {
        }

        /// <summary>
        /// Builds a wrapper around the given init value; the value is not checked for null here.
        /// </summary>
        unsafe public static NWBase nwiFactory(System.ValueType init)
        {
            return new LcUOptValueEnabler(init);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public override bool Equals(object obj)
        {
            // Always false, so even a wrapper compared with itself is unequal.
            return false;
        }

        unsafe public override void nwAssign(object obj)
        {
        }

        unsafe public override object nwCopy()
        {
            // Copying is not supported; callers get null instead of a new wrapper.
            return null;
        }

        unsafe public override string nwType()
        {
            return "LcUOptValueEnabler";
        }

        /// <summary>
        /// Shares the native object by incrementing m_references and switching to eREF.
        /// </summary>
        unsafe override protected void nwiRef()
        {
            m_nwi_ptr_type = NWInit.EPtrType.eREF;
            // The reference count is a field of the LcUOptionValidator layout, so the pointer is
            // cast to that view first; the increment takes no lock.
            global::LcUOptionValidator* self = (global::LcUOptionValidator*) nwiXPtr();
            ++self->m_references;
        }

        unsafe protected global::LcUOptValueEnabler* nwiXPtr()
        {
            return (global::LcUOptValueEnabler*) m_nwi_ptr;
        }

        unsafe protected global::LcUOptValueEnabler* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        unsafe void _Dispose(bool m)
        {
            // The explicit-dispose path passes false, while _Destruct passes true.
            wrapper_cleanup(false);
        }

        /// <summary>
        /// Finalizer path; an eDOES_NOT_OWN pointer reaching here throws.
        /// </summary>
        unsafe void _Destruct()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
                throw new LorravexException("Internal error: !LcUOptValueEnabler should be supressed for eDOES_NOT_OWN");
            wrapper_cleanup(true);
        }

        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool m)
        {
            if (m)
            {
                try
                {
                    _Dispose(m);
                }
                finally
                {
                    // This sits in finally, so base.Dispose still runs if cleanup throws.
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Destruct();
                }
                finally
                {
                    // This also runs when _Destruct throws for an eDOES_NOT_OWN pointer.
                    base.Dispose(m);
                }
            }
        }
    }
}
