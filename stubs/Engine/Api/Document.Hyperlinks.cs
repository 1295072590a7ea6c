// Host API stand-in: the document's user links (Autodesk.Pelvotor.Api.Document, partial).
namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private DocumentHyperlinks m_hyperlinks;

        public DocumentHyperlinks Hyperlinks
        {
            get { return m_hyperlinks ?? (m_hyperlinks = new DocumentHyperlinks()); }
        }
    }
}
