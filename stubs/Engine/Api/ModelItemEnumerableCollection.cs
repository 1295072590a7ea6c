// Host API stand-in: Autodesk.Pelvotor.Api.ModelItemEnumerableCollection, a walk over model items (the
// document's items, DocumentModels.RootItemDescendantsAndSelf) that can pick the items of an instance guid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public class ModelItemEnumerableCollection : IEnumerable<ModelItem>
    {
        private readonly IEnumerable<ModelItem> m_items;

        public ModelItemEnumerableCollection(IEnumerable<ModelItem> items)
        {
            m_items = items;
        }

        public IEnumerable<ModelItem> WhereInstanceGuid(Guid guid)
        {
            return m_items.Where(i => i.InstanceGuid == guid);
        }

        public IEnumerator<ModelItem> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
