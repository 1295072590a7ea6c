// Host API stand-in: Autodesk.Pelvotor.Api.DocumentSelectionSets (partial): the edits the selection sets
// pane makes to the document's sets tree (insert, remove, move, replace, rename, comments, copy all), each
// raising Changed; references and selection sources to a set and their resolution; an item's index path.
using System;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentSelectionSets
    {
        public event EventHandler<SavedItemChangedEventArgs> Changed;

        private void RaiseChanged(SavedItemChangedAction action, GroupItem parent, int index, SavedItem item, SavedItemParts parts = SavedItemParts.None)
        {
            Changed?.Invoke(this, new SavedItemChangedEventArgs(action) { NewParent = parent, NewIndex = index, NewItem = item, OldParent = parent, OldIndex = index, OldItem = item, EditedParts = parts });
        }

        public void InsertCopy(GroupItem parent, int index, SavedItem item)
        {
            SavedItem copy = item.CreateCopy();
            parent.Insert(index, copy);
            RaiseChanged(SavedItemChangedAction.Insert, parent, index, copy);
        }

        public void Remove(GroupItem parent, SavedItem item)
        {
            int index = parent.Children.IndexOf(item);
            parent.Detach(item);
            RaiseChanged(SavedItemChangedAction.Remove, parent, index, item);
        }

        public void Move(GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex)
        {
            SavedItem item = oldParent.Children[oldIndex];
            oldParent.Detach(item);
            newParent.Insert(newIndex, item);
            Changed?.Invoke(this, new SavedItemChangedEventArgs(SavedItemChangedAction.Move) { OldParent = oldParent, OldIndex = oldIndex, NewParent = newParent, NewIndex = newIndex, NewItem = item, OldItem = item });
        }

        public void ReplaceWithCopy(GroupItem parent, int index, SavedItem item)
        {
            SavedItem old = parent.Children[index];
            SavedItem copy = item.CreateCopy();
            parent.Detach(old);
            parent.Insert(index, copy);
            Changed?.Invoke(this, new SavedItemChangedEventArgs(SavedItemChangedAction.Replace) { OldParent = parent, OldIndex = index, OldItem = old, NewParent = parent, NewIndex = index, NewItem = copy });
        }

        public void EditDisplayName(SavedItem item, string name)
        {
            item.DisplayName = name;
            RaiseChanged(SavedItemChangedAction.EditInPlace, item.Parent, item.Parent?.Children.IndexOf(item) ?? -1, item, SavedItemParts.DisplayName);
        }

        public void EditComments(SavedItem item, CommentCollection comments)
        {
            var kept = new CommentCollection();
            foreach (Comment c in comments)
                kept.Add(c);
            item.Comments.Clear();
            foreach (Comment c in kept)
                item.Comments.Add(c);
            RaiseChanged(SavedItemChangedAction.EditInPlace, item.Parent, item.Parent?.Children.IndexOf(item) ?? -1, item, SavedItemParts.Comments);
        }

        /// <summary>The root folder's children become copies of these.</summary>
        public void CopyFrom(SavedItemCollection items)
        {
            var copies = new System.Collections.Generic.List<SavedItem>();
            foreach (SavedItem item in items)
                copies.Add(item.CreateCopy());
            RootItem.Children.Clear();
            foreach (SavedItem copy in copies)
                RootItem.Insert(RootItem.Children.Count, copy);
            Changed?.Invoke(this, new SavedItemChangedEventArgs(SavedItemChangedAction.Reset));
        }

        /// <summary>The positions from the root folder down to the item.</summary>
        public Collection<int> CreateIndexPath(SavedItem item)
        {
            var path = new Collection<int>();
            for (SavedItem i = item; i != null && i.Parent != null; i = i.Parent)
                path.Insert(0, i.Parent.Children.IndexOf(i));
            return path;
        }

        public SavedItemReference CreateReference(SavedItem item)
        {
            return item == null ? null : new SavedItemReference(item.Guid.ToString());
        }

        public SavedItem ResolveReference(SavedItemReference reference)
        {
            Guid guid;
            return reference != null && Guid.TryParse(reference.SavedItemId, out guid) ? ResolveGuid(guid) : null;
        }

        public SavedItem ResolveGuid(Guid guid)
        {
            foreach (SavedItem child in RootItem.Children)
            {
                SavedItem found = SavedItem.FindByGuid(child, guid);
                if (found != null)
                    return found;
            }
            return null;
        }

        public SelectionSource CreateSelectionSource(SavedItem item)
        {
            return item is SelectionSet ? new SelectionSource(item) : null;
        }
    }
}
