/*
 * Builds the tree of the main document's selection sets for a WPF tree view, showing only
 * selection sets and folders that hold at least one of them somewhere below. SelectionSetsRoot
 * wraps the document's root folder, and each node creates iterators for its displayable children
 * only when asked for them. DisplayItem and HasDisplayableChildren call each other to search a
 * folder's subtree depth first, stopping at the first selection set found.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer.Helper;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionSets
{
    public class SelectionSetTreeIterator : WPFSavedItemTreeIterator
    {
        public SelectionSetTreeIterator(SavedItem savedItem) : base (savedItem)
        {
        }

        public override bool CanSelect
        {
            get { return true; }
        }
        
        /// <summary>
        /// A null item gets no node; any other item is wrapped in a new iterator of this type.
        /// </summary>
        public override ITreeIterator GetTreeIterator(SavedItem savedItem)
        {
            if (savedItem == null)
                return null;

            return new SelectionSetTreeIterator(savedItem);
        }

        public override bool HasChildren
        {
            get { return HasDisplayableChildren(SavedItem as GroupItem); }
        }

        /// <summary>
        /// Returns a new list on each call. If this node is itself hidden, the list is empty even
        /// when the item has children. Example: a folder holding an empty folder and one set yields
        /// one child, the set.
        /// </summary>
        public override IEnumerable<ITreeIterator> GetChildren()
        {
            var children = new List<ITreeIterator>();
            if (DisplayItem(SavedItem))
            {
                GroupItem folder = SavedItem as GroupItem;
                if (folder != null)
                {
                    for (int i = 0; i < folder.Children.Count; i++)
                    {
                        SavedItem c = folder.Children[i];
                        if (DisplayItem(c))
                        {
                            SelectionSetTreeIterator child = new SelectionSetTreeIterator(c);
                            children.Add(child);
                        }
                    }
                }
            }

            return children;
        }

        public static FolderItem SelectionSets
        {
            get { return Application.MainDocument.SelectionSets.RootItem; }
        }

        /// <summary>
        /// Null when the document has no selection-set root; otherwise a new iterator, with the
        /// root read afresh on each call.
        /// </summary>
        public static SelectionSetTreeIterator SelectionSetsRoot
        {
            get
            {
                if (SelectionSets != null)
                {
                    return new SelectionSetTreeIterator(SelectionSets);
                }

                return null;
            }
        }

        /// <summary>
        /// Selection sets always show, and a folder shows only if some descendant is a selection
        /// set, so a folder holding nothing but empty folders is hidden too. Null or any other item
        /// type is hidden.
        /// </summary>
        private static bool DisplayItem(SavedItem item)
        {
            if (item == null)
                return false;

            if (item as SelectionSet != null)
                return true;

            if (item as GroupItem != null && HasDisplayableChildren(item as GroupItem))
                return true;

            return false;
        }

        private static bool HasDisplayableChildren(GroupItem folder)
        {
            if (folder == null)
                return false;

            for (int i = 0; i < folder.Children.Count; i++)
            {
                if (DisplayItem(folder.Children[i]))
                    return true;
            }

            return false;
        }
    }
}
