// Host API stand-in: Autodesk.Pelvotor.Api.SavedItemChangedEventArgs, one change to a saved-item tree.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class SavedItemChangedEventArgs : EventArgs
    {
        public SavedItemChangedEventArgs(SavedItemChangedAction action)
        {
            Action = action;
            OldIndex = -1;
            NewIndex = -1;
        }

        public SavedItemChangedAction Action { get; private set; }
        public SavedItem OldItem { get; set; }
        public GroupItem OldParent { get; set; }
        public int OldIndex { get; set; }
        public SavedItem NewItem { get; set; }
        public GroupItem NewParent { get; set; }
        public int NewIndex { get; set; }
        public SavedItemParts EditedParts { get; set; }
    }
}
