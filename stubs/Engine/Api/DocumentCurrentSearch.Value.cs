// Host API stand-in: Autodesk.Pelvotor.Api.DocumentCurrentSearch (partial): its value (a copy), clearing it
// and whether it is clear (no conditions).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentCurrentSearch
    {
        public Search Value { get { return m_search.CreateCopy(); } }

        public bool IsClear { get { return m_search.SearchConditions.Count == 0; } }

        public void Clear()
        {
            CopyFrom(new Search());
        }
    }
}
