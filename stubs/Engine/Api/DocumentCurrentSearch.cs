// Host API stand-in: Autodesk.Pelvotor.Api.DocumentCurrentSearch, the document's current search (the one
// the find tools edit); what is copied in is read back, and Changed fires.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentCurrentSearch
    {
        private readonly Search m_search = new Search();

        public event EventHandler<EventArgs> Changed;

        public Search ToSearch() { return m_search.CreateCopy(); }
        public Search CreateCopy() { return m_search.CreateCopy(); }

        public void CopyFrom(Search search)
        {
            m_search.CopyFrom(search);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
