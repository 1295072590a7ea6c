/*
 * Wraps native LcURegistryOptionSet objects that already exist. In the code shown, it has no
 * constructor that allocates one. Unlike the validator wrappers, nwiRef does not increment a field
 * directly but calls a native helper with the object seen as its LcUOptionSet base. Disposal
 * follows the same split between explicit disposal and finalization as the other wrappers.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
    unsafe public partial class LcURegistryOptionSet: LcUOptionSet
    {
        /// <summary>
        /// Wraps an existing native option set described by init.
        /// </summary>
        public LcURegistryOptionSet(System.ValueType init):base(init)
        {
        }

        unsafe public static NWBase nwiFactory(System.ValueType init)
        {
            return new LcURegistryOptionSet(init);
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
            return "LcURegistryOptionSet";
        }

        unsafe override protected void nwiRef()
        {
            // eREF is not rejected by _Destruct, so a wrapper switched to reference mode is still
            // cleaned up when finalized.
            m_nwi_ptr_type = NWInit.EPtrType.eREF;
            // The pointer is converted to the LcUOptionSet base before it is handed to the native
            // reference helper.
            NWBaseInternal.cm_LcURegistryOptionSet_nwiRef((global::LcUOptionSet*) nwiXPtr());
        }

        unsafe protected global::LcURegistryOptionSet* nwiXPtr()
        {
            return (global::LcURegistryOptionSet*) m_nwi_ptr;
        }

        unsafe protected global::LcURegistryOptionSet* NativePtr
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
            // Throws for a non-owning wrapper instead of cleaning it up during finalization.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
                throw new LorravexException("Internal error: !LcURegistryOptionSet should be supressed for eDOES_NOT_OWN");
            wrapper_cleanup(true);
        }

        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool m)
        {
            // base.Dispose runs in a finally block on both the explicit and the finalization path.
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
