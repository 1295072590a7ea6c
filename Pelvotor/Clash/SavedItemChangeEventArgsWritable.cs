/*
 * Holds a settable copy of a saved-item change: one constructor reads the eight values from a
 * SavedItemChangedEventArgs, the other from another instance, so a caller can change indices,
 * items, parents, action or edited parts without touching the source.
 */
using Autodesk.Pelvotor.Api;
using System;
using System.Windows.Automation.Peers;

namespace Autodesk.Pelvotor.Clash
{
    public class SavedItemChangeEventArgsWritable
    {
        public SavedItemChangeEventArgsWritable(SavedItemChangedEventArgs e)
        {
            Action = e.Action;
            NewIndex = e.NewIndex;
            OldIndex = e.OldIndex;
            NewItem = e.NewItem;
            OldItem = e.OldItem;
            NewParent = e.NewParent;
            OldParent = e.OldParent;
            EditedParts = e.EditedParts;
        }

        /// <summary>
        /// Copy constructor; setting properties on the new instance leaves e unchanged.
        /// </summary>
        public SavedItemChangeEventArgsWritable(SavedItemChangeEventArgsWritable e)
        {
            Action = e.Action;
            NewIndex = e.NewIndex;
            OldIndex = e.OldIndex;
            NewItem = e.NewItem;
            OldItem = e.OldItem;
            NewParent = e.NewParent;
            OldParent = e.OldParent;
            EditedParts = e.EditedParts;
        }

        /// <summary>
        /// The new and old indices, items and parents hold the positions after and before the
        /// change.
        /// </summary>
        public int NewIndex { get; set; }
        public int OldIndex { get; set; }
        public SavedItem NewItem { get; set; }
        public SavedItem OldItem { get; set; }
        public SavedItem NewParent { get; set; }
        public SavedItem OldParent { get; set; }
        public SavedItemChangedAction Action { get; set; }

        /// <summary>
        /// Indicates the exact parts or attributes belonging to the item that were edited.
        /// </summary>
        public SavedItemParts EditedParts { get; set; }
    }
}
