// Engine stand-in: the saved-item lookups 005's saved-item path picker (OpSetItemPathControl) makes
// over host API saved items (PelvoTor.clr.LcOpSavedItemsElement and LcOpGroupItem, partial), and the
// flattened name LcOpSavedItemType it gives the engine's saved item types. An element's items are the
// engine's; the stand-in holds none in an element, so an element resolves no path.
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;

namespace PelvoTor.clr
{
    public partial class LcOpSavedItemsElement
    {
        /// <summary>Makes path refer to item.</summary>
        public void MakePath(SavedItem item, SavedItemReference path)
        {
            path.SavedItemId = item == null ? null : item.Guid.ToString();
        }

        public SavedItem Get(SavedItemReference path)
        {
            return null;
        }

        public FolderItem Get()
        {
            return null;
        }
    }

    public partial class LcOpGroupItem
    {
        /// <summary>The item reached from root by the child index at each level of path; null if there is none.</summary>
        public static SavedItem GetChild(GroupItem root, SavedItemPathInt path)
        {
            SavedItem item = root;
            for (int i = 0; path != null && i < path.Size(); ++i)
            {
                GroupItem group = item as GroupItem;
                int index = path.ItemAt(i);
                if (group == null || index < 0 || index >= group.Children.Count)
                    return null;
                item = group.Children[index];
            }
            return item;
        }
    }
}

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOpSavedItemType
    {
        public const PelvoTor.clr.LcOpSavedItemTypes.Type FolderItem = PelvoTor.clr.LcOpSavedItemTypes.Type.eTYPE_FOLDER;
    }
}
