/*
 * Implements the selection-set specifics behind a generic saved-item view model. Once Connect
 * links a SavedItemRep, EditFromResolvedSavedItem reclassifies the node as folder, plain selection
 * or search whenever its resolved item's identity changes, and recomputes an emptiness flag that
 * is then pushed up through every ancestor. Moves and renames go straight to the document's
 * selection-set collection, and UpdateFromSelection rewrites a set from the current selection or
 * search inside one transaction by replacing it with an edited copy.
 */
using System;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionSets
{
    public enum SetsItemVMType
    {
        Folder,
        Selection,
        Search
    }

    public class SetsItemVM : ISavedItemVMImpl
    {
        /// <summary>
        /// Null until Connect runs; every member that reads ResolvedSavedItem needs Connect first.
        /// </summary>
        private SavedItemRep<SetsItemVM> m_item = null;
        private SetsItemVMType m_type;
        /// <summary>
        /// Starts false and is set only for selection sets holding explicit items or a search, so
        /// folders keep their previous value.
        /// </summary>
        private bool m_cached_is_empty;

        public SetsItemVM()
        {
        }

        public SetsItemVMType SetsType
        {
            get { return m_type; }
        }

        public bool IsEmpty
        {
            get { return m_cached_is_empty; }
            private set
            {
                if (value != m_cached_is_empty)
                {
                    m_cached_is_empty = value;
                }
            }
        }

        /// <summary>
        /// The as cast leaves m_item null if the view model is not a SavedItemRep of this type.
        /// </summary>
        void ISavedItemVMImpl.Connect(SavedItemVM item)
        {
            m_item = item as SavedItemRep<SetsItemVM>;
        }

        void ISavedItemVMImpl.PreDispose()
        {
        }

        void ISavedItemVMImpl.MoveItem(GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex)
        {
            Application.MainDocument.SelectionSets.Move(oldParent, oldIndex, newParent, newIndex);
        }

        /// <summary>
        /// Emptiness is refreshed on every edit, the type only when identity_changed; until then
        /// m_type holds its default, Folder. SelectionSet is tested before FolderItem, and any
        /// other item type throws ArgumentException.
        /// </summary>
        void ISavedItemVMImpl.EditFromResolvedSavedItem(bool identity_changed, bool full_change)
        {
            UpdateIsEmpty();

            if (identity_changed)
            {
                SavedItem item = m_item.ResolvedSavedItem;

                if (item as SelectionSet != null)
                {
                    if ((item as SelectionSet).HasSearch)
                        m_type = SetsItemVMType.Search;
                    else
                        m_type = SetsItemVMType.Selection;
                }
                else if (item as FolderItem != null)
                {
                    m_type = SetsItemVMType.Folder;
                }
                else
                {
                    throw new ArgumentException(@"Item is not an expected type", "item");
                }
            }
        }

        void ISavedItemVMImpl.EditDisplayName(SavedItem item, string name)
        {
            Application.MainDocument.SelectionSets.EditDisplayName(item, name);
        }

        /// <summary>
        /// Throws InvalidCastException if the resolved item is a folder. A set with a search is
        /// filled from the current search, any other set from the selected items. The copy, not the
        /// stored set, is edited, then put back at the original's index in the same parent, so the
        /// set keeps its place, and the whole change is committed as one transaction.
        /// </summary>
        public void UpdateFromSelection()
        {
            using (Transaction transaction = Application.MainDocument.BeginTransaction(UIStrings.Update))
            {
                SelectionSet oldSelectionSet = (SelectionSet)m_item.ResolvedSavedItem;
                SelectionSet selectionSet = (SelectionSet)oldSelectionSet.CreateCopy();

                if (selectionSet.HasSearch)
                {
                    selectionSet.CopyFrom(Application.MainDocument.CurrentSearch.Value);
                }
                else
                {
                    selectionSet.CopyFrom(Application.MainDocument.CurrentSelection.SelectedItems);
                }

                Application.MainDocument.SelectionSets.ReplaceWithCopy(oldSelectionSet.Parent,
                    oldSelectionSet.Parent.Children.IndexOf(oldSelectionSet), selectionSet);


                transaction.Commit();
            }
        }
        
        /// <summary>
        /// A set with explicit items is empty when those items are; a set with a search is empty
        /// when its search selection is clear; a set with neither keeps its old value. An item that
        /// is neither folder nor selection set fails the cast.
        /// </summary>
        private void UpdateIsEmpty()
        {
            SavedItem item = m_item.ResolvedSavedItem;
            if (item as FolderItem == null)
            {
                SelectionSet selection_item = (SelectionSet)item;
                if (selection_item.HasExplicitModelItems)
                {
                    IsEmpty = selection_item.ExplicitModelItems.IsEmpty;
                }
                else if (selection_item.HasSearch)
                {
                    IsEmpty = selection_item.Search.Selection.IsClear;
                }
            }

            // update parent
            SetsItemVM parent_vm = (m_item.GetParent() as SavedItemRep<SetsItemVM>)?.Impl;
            // Recurses up the tree until GetParent gives nothing of this view-model type; folder
            // ancestors only pass the call on.
            parent_vm?.UpdateIsEmpty();
        }
    }
}
