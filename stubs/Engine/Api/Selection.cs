// Engine stand-in: Autodesk.Pelvotor.Api.Selection: either explicit items, or selection sources,
// or everything, or nothing.
namespace Autodesk.Pelvotor.Api
{
    public class Selection
    {
        private ModelItemCollection m_items = new ModelItemCollection();
        private SelectionSourceCollection m_sources = new SelectionSourceCollection();
        private bool m_all;

        public Selection()
        {
        }

        public Selection(ModelItemCollection items)
        {
            CopyFrom(items);
        }

        public Selection(SelectionSourceCollection sources)
        {
            CopyFrom(sources);
        }

        public bool IsClear { get { return !m_all && m_items.Count == 0 && m_sources.Count == 0; } }
        public bool IsSelectAll { get { return m_all; } }
        public bool HasExplicitSelection { get { return m_items.Count > 0; } }
        public bool HasSelectionSources { get { return m_sources.Count > 0; } }
        public ModelItemCollection ExplicitSelection { get { return m_items; } }
        public SelectionSourceCollection SelectionSources { get { return m_sources; } }

        public void Clear()
        {
            m_all = false;
            m_items = new ModelItemCollection();
            m_sources = new SelectionSourceCollection();
        }

        public void CopyFrom(ModelItemCollection items)
        {
            Clear();
            m_items.AddRange(items);
        }

        public void CopyFrom(SelectionSourceCollection sources)
        {
            Clear();
            m_sources.AddRange(sources);
        }

        public void SelectAll()
        {
            Clear();
            m_all = true;
        }
    }
}
