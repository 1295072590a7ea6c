// Engine stand-in: Autodesk.Pelvotor.Api.Document. Its State is the document's kernel, the
// PelvoTor.clr document wrapper (036 LcOwDocument) over its native document.
namespace Autodesk.Pelvotor.Api
{
    public class Document
    {
        private PelvoTor.clr.LcOwDocument m_state;

        public PelvoTor.clr.LcOwDocument State
        {
            get
            {
                if (m_state == null)
                    m_state = new PelvoTor.clr.LcOwDocument();
                return m_state;
            }
        }
    }
}
