/*
 * Edits on saved items of one type: replace, move or insert under a group at an index, look up by
 * path, and copy; results report success.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public interface ISavedItemElement<SavedType> where SavedType : SavedItem
    {
        bool ReplaceElement(SavedType oldElement, SavedType newElement);
        bool MoveItem(GroupItem parent, int index, SavedType item);
        bool InsertItem(GroupItem parent, int index, SavedType item);
        SavedType GetItem(PelvoTor.clr.LcUInt32Vector path);
        SavedType Copy(SavedType from);
    }
}
