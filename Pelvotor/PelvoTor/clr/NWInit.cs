/*
 * Carries a native pointer, its ownership kind and an IObjectManager as one value, which the
 * NWBase constructor unboxes and passes to nwiInit.
 */
namespace PelvoTor.clr
{
    public struct NWInit
    {
        public unsafe void* m_nwi_ptr;
        public EPtrType m_nwi_ptr_type; 
        public IObjectManager m_nwi_manager;

        public unsafe NWInit(void* ptr, EPtrType ptr_type, IObjectManager manager)
        {
            m_nwi_ptr = ptr;
            m_nwi_ptr_type = ptr_type;
            m_nwi_manager = manager;
        }

        public enum EPtrType { eINVALID, eDOES_NOT_OWN, eOWN, eREF, eDOES_NOT_OWN_RTTI };
    }
}
