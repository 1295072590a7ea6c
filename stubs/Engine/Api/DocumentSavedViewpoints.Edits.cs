// Host API stand-in: Autodesk.Pelvotor.Api.DocumentSavedViewpoints (partial): the edits the viewpoints
// pane makes to the document's saved viewpoints (copies added, inserted, replaced, moved, removed,
// renamed), each told to Changed as the saved-items tree view model reads it; the saved viewpoint made
// current (the kernel's current view becomes its viewpoint), told to CurrentSavedViewpointChanged; and
// the ways the pane finds an item again: by guid, by index path, by a reference holding that path.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentSavedViewpoints
    {
        public event EventHandler<EventArgs> CurrentSavedViewpointChanged;

        private void SetCurrentSavedViewpoint(SavedItem item)
        {
            new PelvoTor.clr.LcOpCurrentSavedView(m_document.State).Set(item);
            CurrentSavedViewpointChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Raise(SavedItemChangedAction action, SavedItem oldItem, GroupItem oldParent, int oldIndex, SavedItem newItem, GroupItem newParent, int newIndex)
        {
            OnChanged(new SavedItemChangedEventArgs(action) { OldItem = oldItem, OldParent = oldParent, OldIndex = oldIndex, NewItem = newItem, NewParent = newParent, NewIndex = newIndex });
        }

        public void AddCopy(SavedItem item)
        {
            InsertCopy(RootItem, RootItem.Children.Count, item);
        }

        public void InsertCopy(GroupItem parent, int index, SavedItem item)
        {
            SavedItem copy = item.CreateCopy();
            var children = parent.Children;
            index = Math.Max(0, Math.Min(index, children.Count));
            children.Insert(index, copy);
            Raise(SavedItemChangedAction.Insert, null, null, -1, children[index], parent, index);
        }

        public void ReplaceWithCopy(GroupItem parent, int index, SavedItem item)
        {
            var children = parent.Children;
            SavedItem old = children[index];
            children[index] = item.CreateCopy();
            Raise(SavedItemChangedAction.Replace, old, parent, index, children[index], parent, index);
        }

        public void Remove(GroupItem parent, SavedItem item)
        {
            var children = parent.Children;
            int index = children.IndexOf(item);
            if (index < 0)
                return;
            SavedItem old = children[index];
            children.RemoveAt(index);
            Raise(SavedItemChangedAction.Remove, old, parent, index, null, null, -1);
        }

        public void Move(GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex)
        {
            SavedItem item = oldParent.Children[oldIndex];
            oldParent.Children.RemoveAt(oldIndex);
            var children = newParent.Children;
            newIndex = Math.Max(0, Math.Min(newIndex, children.Count));
            children.Insert(newIndex, item);
            Raise(SavedItemChangedAction.Move, item, oldParent, oldIndex, item, newParent, newIndex);
        }

        public void EditDisplayName(SavedItem item, string name)
        {
            item.DisplayName = name;
            GroupItem parent = item.Parent;
            int index = parent == null ? -1 : parent.Children.IndexOf(item);
            OnChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.EditInPlace) { OldItem = item, OldParent = parent, OldIndex = index, NewItem = item, NewParent = parent, NewIndex = index, EditedParts = SavedItemParts.DisplayName });
        }

        /// <summary>The root's children become copies of the given items.</summary>
        public void CopyFrom(System.Collections.Generic.IEnumerable<SavedItem> items)
        {
            var copies = items.Select(i => i.CreateCopy()).ToList();
            var children = RootItem.Children;
            children.Clear();
            foreach (var copy in copies)
                children.Add(copy);
            Raise(SavedItemChangedAction.Reset, null, null, -1, null, null, -1);
        }

        public SavedItem ResolveGuid(Guid guid)
        {
            return guid == Guid.Empty ? null : SavedItem.FindByGuid(RootItem, guid);
        }

        /// <summary>The item's index under each group from the root down; null for an item not in the tree.</summary>
        public Collection<int> CreateIndexPath(SavedItem item)
        {
            var path = new Collection<int>();
            for (SavedItem i = item; !i.Equals(RootItem); i = i.Parent)
            {
                if (i.Parent == null)
                    return null;
                path.Insert(0, i.Parent.Children.IndexOf(i));
            }
            return path;
        }

        public SavedItem ResolveIndexPath(Collection<int> path)
        {
            SavedItem item = RootItem;
            foreach (int index in path)
            {
                var group = item as GroupItem;
                if (group == null || index < 0 || index >= group.Children.Count)
                    return null;
                item = group.Children[index];
            }
            return item;
        }

        public SavedItemReference CreateReference(SavedItem item)
        {
            var path = CreateIndexPath(item);
            if (path == null)
                throw new ArgumentException("The item is not one of the document's saved viewpoints", "item");
            return new SavedItemReference(string.Join("/", path));
        }

        public SavedItem ResolveReference(SavedItemReference reference)
        {
            if (reference == null || reference.SavedItemId == null)
                return null;
            var path = new Collection<int>();
            foreach (var part in reference.SavedItemId.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int index;
                if (!int.TryParse(part, out index))
                    return null;
                path.Add(index);
            }
            return ResolveIndexPath(path);
        }
    }
}
