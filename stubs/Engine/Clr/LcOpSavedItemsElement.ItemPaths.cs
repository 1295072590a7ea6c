// Engine stand-in: the saved-item lookups 005's saved-item path picker (OpSetItemPathControl) makes
// over host API saved items (PelvoTor.clr.LcOpSavedItemsElement and LcOpGroupItem, partial), and the
// flattened name LcOpSavedItemType it gives the engine's saved item types. An element's items are the
// engine's (its root folder and paths: NativeMethods.Animator.cs).
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace PelvoTor.clr
{
    public partial class LcOpSavedItemsElement
    {
        /// <summary>Makes path refer to item in this element.</summary>
        public unsafe void MakePath(SavedItem item, SavedItemReference path)
        {
            NativeMethods.SavedItemsElementMakePath((global::LcOpSavedItemsElement*)Handle.ToPointer(), item == null ? null : (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(item).ToPointer(), (global::LcOpElementItemPath*)NativeHandleImpl.GetHandle(path).ToPointer());
        }

        public unsafe SavedItem Get(SavedItemReference path)
        {
            return SavedItem.InternalCreator((System.IntPtr)NativeMethods.SavedItemsElementGet((global::LcOpSavedItemsElement*)Handle.ToPointer(), (global::LcOpElementItemPath*)NativeHandleImpl.GetHandle(path).ToPointer()), NativeHandleOwnership.NotOwned, null);
        }

        public unsafe FolderItem Get()
        {
            return FolderItem.InternalCreator((System.IntPtr)NativeMethods.SavedItemsElementGet((global::LcOpSavedItemsElement*)Handle.ToPointer()), NativeHandleOwnership.NotOwned, null);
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
