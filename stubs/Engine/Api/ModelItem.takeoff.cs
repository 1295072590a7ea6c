// Engine stand-in: Autodesk.Pelvotor.Api.ModelItem, the item's instance guid (the takeoff keys its objects
// by it): a guid given to the native item when first asked, kept for its life (every wrapper over the same
// item gives the same guid).
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItem
    {
        private static readonly Dictionary<IntPtr, Guid> s_instance_guids = new Dictionary<IntPtr, Guid>();

        public Guid InstanceGuid
        {
            get
            {
                lock (s_instance_guids)
                {
                    Guid guid;
                    if (!s_instance_guids.TryGetValue(m_handle, out guid))
                        s_instance_guids[m_handle] = guid = Guid.NewGuid();
                    return guid;
                }
            }
        }
    }
}
