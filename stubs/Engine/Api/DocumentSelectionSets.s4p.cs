// Host API stand-in: Autodesk.Pelvotor.Api.DocumentSelectionSets (partial): a copy of a set added to the
// document's sets (at the end of the root folder), kept.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentSelectionSets
    {
        private readonly List<SavedItem> m_added = new List<SavedItem>();

        public IList<SavedItem> AddedCopies { get { return m_added; } }

        public void AddCopy(SavedItem item)
        {
            m_added.Add(item);
            InsertCopy(RootItem, RootItem.Children.Count, item);
        }
    }
}
