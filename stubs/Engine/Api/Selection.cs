// Host API stand-in: Autodesk.Pelvotor.Api.Selection, a set of model items chosen in a document.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public class Selection
    {
        private readonly List<ModelItem> m_items = new List<ModelItem>();

        public bool IsClear
        {
            get { return m_items.Count == 0; }
        }

        public void CopyFrom(Selection other)
        {
            m_items.Clear();
            if (other != null)
                m_items.AddRange(other.m_items);
        }

        public void CopyFrom(IEnumerable<ModelItem> items)
        {
            m_items.Clear();
            m_items.AddRange(items);
        }

        /// <summary>The chosen items.</summary>
        public ModelItemCollection SelectedItems
        {
            get { return GetSelectedItems(null); }
        }

        public Selection CreateCopy()
        {
            var copy = new Selection();
            copy.CopyFrom(this);
            return copy;
        }

        public ModelItemCollection GetSelectedItems(Document document)
        {
            var items = new ModelItemCollection();
            foreach (var item in m_items)
                items.Add(item);
            return items;
        }
    }
}
