/*
 * Edits saved items within groups. It can replace an item, move or insert one under a parent group
 * at an index, fetch one by an index path, or copy one.
 */
using PelvoTor.clr;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
public interface ISavedItemElement<SavedType> where SavedType : LcOpSavedItem
{
    bool ReplaceElement( SavedType oldElement, SavedType newElement );
    bool MoveItem(LcOpGroupItem parent, int index, SavedType item);
    bool InsertItem(LcOpGroupItem parent, int index, SavedType item);
    SavedType GetItem(LcUInt32Vector path);
    SavedType Copy(SavedType from);
}

}
