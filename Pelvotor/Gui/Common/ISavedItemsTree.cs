/*
 * Contract a saved-items tree view relies on to fetch root items, turn items into paths and back,
 * name them and pick icons.
 */
using Autodesk.Pelvotor.Api;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Autodesk.Windows;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common
{
    public interface ISavedItemsTree<SavedType> where SavedType : SavedItem
    {
        SavedItemEnumerator<SavedType> GetRootItems();
        SavedItemPathInt MakeItemPath(SavedItem item);
        String GetItemName(SavedItemPathInt itemPath);
        bool DisplayItem(SavedType item);
        /// <summary>
        /// Asked separately from DisplayItem, so an item's children can be filtered apart from the
        /// item itself.
        /// </summary>
        bool DisplayChildren(SavedType item);
        bool CanSelectItem(SavedType item);
        SavedType GetElementItem(SavedItemPathInt path);
        Icon GetImage(LcOpSavedItemCommentImage imageEnum);
    }
}
