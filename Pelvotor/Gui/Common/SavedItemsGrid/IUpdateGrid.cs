/*
 * Callbacks from a saved-items grid to its owner: fill rows from items, report column edits, tell
 * folders apart, supply icons and roots, handle Delete, and signal when updating ends.
 */
using Autodesk.Windows;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public interface IUpdateGrid<SavedType> where SavedType : Autodesk.Pelvotor.Api.SavedItem
    {
        void UpdateFrom(SavedType item, RowEntry row);
        void ColumnChanged(EntryT<SavedType> item, RowEntry row, int column);

        bool IsFolder(SavedType type);
        Icon ImageFor(SavedType item);


        IEnumerator<SavedType> GetRootItems();

        ISavedItemElement<SavedType> GetElementInterface();

        void DeletePressed();
        PelvoTor.clr.LcOpKernel GetState();
        void FinishedUpdating();
    }
}
