// Engine stand-in: Autodesk.Pelvotor.Api.ModelItem, the item's instance guid (the takeoff keys its objects
// by it): a guid given to the item when it is made, kept for its life.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItem
    {
        private Guid m_instance_guid = Guid.NewGuid();

        public Guid InstanceGuid
        {
            get { return m_instance_guid; }
            set { m_instance_guid = value; }
        }
    }

    public static partial class ModelItemEnumerableExtensions
    {
        public static IEnumerable<ModelItem> WhereInstanceGuid(this IEnumerable<ModelItem> items, Guid guid)
        {
            return items.Where(i => i.InstanceGuid == guid);
        }

        public static IEnumerable<ModelItem> WhereInstanceGuid(this IEnumerable<ModelItem> items, IEnumerable<Guid> guids)
        {
            var set = new HashSet<Guid>(guids);
            return items.Where(i => set.Contains(i.InstanceGuid));
        }
    }
}
