// Engine stand-in: Autodesk.Pelvotor.Api.SavedItemCollection, the children of a GroupItem; an item
// put in it gets the group as its parent (GroupChildCollection).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class SavedItemCollection : GroupChildCollection<SavedItem>
    {
        internal SavedItemCollection(GroupItem owner, IList<SavedItem> children)
            : base(owner, children)
        {
        }
    }
}
