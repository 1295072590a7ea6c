/*
 * Callbacks that a saved-items grid uses to fill and edit its rows. IUpdateGrid supplies root
 * items, icons, folder tests and row content, handles column edits and delete, exposes the element
 * editor, and signals when updating has finished. IUpdateGridEx adds right-click handling and a
 * drag permission check. The enums describe where a drop may land and which part of a row it hits.
 */
using System.Collections.Generic;
using System.Collections;
using PelvoTor.clr;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
    public interface IUpdateGridEx<SavedType> : IUpdateGrid<SavedType> where SavedType : LcOpSavedItem
    {
        void RightClick(SavedType item);
        /// <summary>
        /// asMove and asCopy are passed by ref so the implementation can change which drag modes
        /// are allowed.
        /// </summary>
        bool CanDrag(SavedType from, SavedType target, ref bool asMove, ref bool asCopy);
    }

    public interface IUpdateGrid<SavedType> where SavedType : LcOpSavedItem
    {
        void UpdateFrom(SavedType item, RowEntry row);
        void ColumnChanged(EntryT<SavedType> item, RowEntry row, int column);
        bool IsFolder(SavedType type);
        System.Drawing.Icon ImageFor(SavedType item);
        IEnumerator<SavedType> GetRootItems();
        ISavedItemElement<SavedType> GetElementInterface();
        void DeletePressed();
        LcOpKernel GetState();
        void FinishedUpdating();
    }

    public enum eDragDropPossible
    {
        eNONE,
        eSAME,
        eSIBLING_ONLY,
        eCHILD_ONLY,
        eCHILD_OR_SIBLING,
    }
    public enum eGridRowPart
    {
        eTOP,
        eCENTER,
        eBOTTOM
    }
}
