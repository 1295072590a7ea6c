/*
 * Declares contracts for browsing saved items. IFileUnits exposes a linear unit. ISavedItemsTree
 * lets a view list root items, convert between items and paths, name items, decide what to show or
 * select, and choose comment icons.
 */
using System.Drawing;
using PelvoTor.clr;

namespace PelvoTor.CommonGUI
{

public interface IFileUnits
{
    LcOaUnit.Linear Units { get; }
}

public interface ISavedItemsTree<SavedType> where SavedType : LcOpSavedItem
{
    SavedItemEnumerator<SavedType> GetRootItems();
    SavedItemPathInt MakeItemPath(LcOpSavedItem item);
    string GetItemName(SavedItemPathInt itemPath);
    bool DisplayItem(SavedType item);
    bool DisplayChildren(SavedType item);
    bool CanSelectItem(SavedType item);
    SavedType GetElementItem(SavedItemPathInt path);
    Icon GetImage(LcOpSavedItem.CommentImage imageEnum);
}

}
