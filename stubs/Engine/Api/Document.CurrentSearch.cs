// Host API stand-in: Autodesk.Pelvotor.Api.Document (partial): the current search.
namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private DocumentCurrentSearch m_current_search;
        public DocumentCurrentSearch CurrentSearch { get { return m_current_search ?? (m_current_search = new DocumentCurrentSearch()); } }
    }
}
