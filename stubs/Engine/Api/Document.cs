// Engine stand-in: Autodesk.Pelvotor.Api.Document. Its State is the document's kernel, the
// PelvoTor.clr document wrapper over a native kernel block.
using PelvoTor.clr;

namespace Autodesk.Pelvotor.Api
{
    public class Document
    {
        private LcOwDocument m_state;

        public unsafe LcOwDocument State
        {
            get
            {
                if (m_state == null)
                    m_state = new LcOwDocument(new NWInit(NativeObjects.New<global::LcOpKernelEx>(), NWInit.EPtrType.eDOES_NOT_OWN, null));
                return m_state;
            }
        }
    }
}
