// Engine stand-in: the document's clash part (Api.Clash's Document.GetClash), one per document.
using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private DocumentClash m_clash;

        public DocumentClash GetClash()
        {
            return m_clash ?? (m_clash = new DocumentClash());
        }
    }
}
