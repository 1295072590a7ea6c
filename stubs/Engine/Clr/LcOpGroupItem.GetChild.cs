// Engine stand-in: PelvoTor.clr.LcOpGroupItem.GetChild (partial), the item a path of child indexes
// (as LcOpSavedItem.MakePath makes it) leads to from a group; null where the path leaves the tree.
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcOpGroupItem
    {
        public static SavedItem GetChild(GroupItem root, LcUInt32Vector path)
        {
            SavedItem item = root;
            for (int i = 0; item != null && i != path.Size(); ++i)
            {
                var group = item as GroupItem;
                int index = path.ItemAt(i);
                item = group != null && index >= 0 && index < group.Children.Count ? group.Children[index] : null;
            }
            return item;
        }
    }
}
