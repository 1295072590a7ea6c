// Host API stand-in: Autodesk.Pelvotor.Api.DocumentHyperlinks, the document's user links by model item:
// the links set on an item are read back (as a new collection) until they are deleted.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public class DocumentHyperlinks
    {
        private readonly Dictionary<ModelItem, List<Hyperlink>> m_links = new Dictionary<ModelItem, List<Hyperlink>>();

        public HyperlinkCollection GetHyperlinks(ModelItem item)
        {
            var links = new HyperlinkCollection();
            if (item != null && m_links.TryGetValue(item, out var stored))
            {
                foreach (var link in stored)
                    links.Add(link);
            }
            return links;
        }

        public void SetHyperlinks(ModelItem item, HyperlinkCollection links)
        {
            m_links[item] = new List<Hyperlink>(links);
        }

        // Every link set on the document's items.
        internal IEnumerable<Hyperlink> All
        {
            get { return m_links.Values.SelectMany(links => links); }
        }

        public void DeleteHyperlinks(ModelItem item)
        {
            m_links.Remove(item);
        }
    }
}
