// Host API stand-in: DocumentModels.IsHidden, whether any of the items is hidden (as SetHidden left it).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public partial class DocumentModels
    {
        public bool IsHidden(IEnumerable<ModelItem> items)
        {
            return items.Any(item => item.IsHidden);
        }
    }
}
