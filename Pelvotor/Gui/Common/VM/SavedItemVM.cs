/*
 * Builds the view models for a tree of saved items. SavedItemRep pairs each VM with its tree VM
 * and an implementation object. The leaf and node subclasses refresh themselves from the API in
 * EditFromAPI, which re-keys the VM in the tree's lookup dictionary under its UID, copies the
 * display name and lets the implementation update the rest. Nodes rebuild Children from a group
 * item's children and keep a FilteredChildren view for the tree's text search. While the tree's
 * SuppressPropagateUpdate lock is held, name and collection changes count as coming from the API;
 * without it they are sent back, and a drop into Children or FilteredChildren becomes a MoveItem
 * call. The second block holds a generic variant with static per-type handlers and lookup that
 * implements Syncfusion's IVirtualTree.
 */
using System;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    /// <summary>
    /// IsRoot and ResolvedSavedItem read through UID, so both need UID to be set first; the
    /// subclasses set it in EditFromAPI, which their constructors call.
    /// </summary>
    public abstract class SavedItemVM : BaseVM
    {
        protected SavedItemVM(String vm_name) : base(vm_name)
        {
        }

        public bool IsRoot
        {
            get { return UID.IsRoot; }
        }

        public abstract bool IsGroup { get; }
        public abstract bool IsExpanded { get; set; }

        internal SavedItemUID UID { get; set; }

        public Autodesk.Pelvotor.Api.SavedItem ResolvedSavedItem
        {
            get { return UID.ResolvedSavedItem; }
        }

        public void TriggerSavedItemChanged()
        {
            // Only raises the notification so that bindings read ResolvedSavedItem again; nothing
            // is re-resolved here.
            OnPropertyChanged("ResolvedSavedItem");
        }
    }

    public abstract class SavedItemRep<ImplVM> : SavedItemVM, System.ComponentModel.IEditableObject
        where ImplVM : ISavedItemVMImpl
    {
        protected SavedItemRep(String vm_name, ImplVM impl, SavedItemTreeVM<ImplVM> treeVM) : base(vm_name)
        {
            m_treeVM = treeVM;
            m_impl = impl;
            // Connect runs from this base constructor, before the derived constructor calls
            // EditFromAPI, so UID is still null at that point.
            m_impl.Connect(this);
        }

        public SavedItemTreeVM<ImplVM> TreeVM
        {
            get { return m_treeVM; }
        }

        public ImplVM Impl
        {
            get { return m_impl; }
        }

        protected String CachedName
        {
            get { return m_cached_name; }
        }

        /// <summary>
        /// There are three paths. During an IEditableObject edit the value is only buffered. With
        /// no API update in progress, it goes to the implementation's EditDisplayName and the
        /// cached name stays as it was. Only under the SuppressPropagateUpdate lock, which
        /// EditFromAPI holds, does the cached name change and Name get announced.
        /// </summary>
        public String Name
        {
            get { return m_cached_name; }
            set
            {
                if (value != m_cached_name)
                {
                    if (m_editting_name)
                        m_edit_name = value;
                    else if (!m_treeVM.SuppressPropagateUpdate.IsLocked)
                        m_impl.EditDisplayName(ResolvedSavedItem, value);
                    else
                    {
                        m_cached_name = value;
                        OnPropertyChanged("Name");
                    }
                }
            }
        }

        public bool IsEditing
        {
            get { return m_editting_name; }
        }

        public bool IsThisFilteredIn
        {
            // && binds before ||, so an item being edited always matches. Otherwise it matches
            // only when a filter exists and accepts its name, so with no filter this is false.
            get { return IsEditing || TreeVM.TextSearchFilter != null && TreeVM.TextSearchFilter.Matches(Name); }
        }

        public SavedItemNodeVM<ImplVM> GetParent()
        {
            var item = ResolvedSavedItem;
            if (item != null && item.Parent != null)
            {
                SavedItemRep<ImplVM> parent;
                // Returns null for a parent without a registered VM or one that is a leaf, and
                // also for the root or an item that no longer resolves.
                if (TreeVM.TryGetVM(item.Parent, out parent))
                    return parent as SavedItemNodeVM<ImplVM>;
            }

            return null;
        }

        void System.ComponentModel.IEditableObject.BeginEdit()
        {
            // The edit starts from the current cached name, which also answers Name reads until
            // EndEdit.
            m_edit_name = Name;
            m_editting_name = true;
        }

        void System.ComponentModel.IEditableObject.EndEdit()
        {
            if (m_editting_name)
            {
                // The flag is cleared first so that the assignment below takes the commit path
                // instead of being buffered again.
                m_editting_name = false;
                Name = m_edit_name;
            }
        }

        void System.ComponentModel.IEditableObject.CancelEdit()
        {
            m_editting_name = false;
            // Nothing is written back; the notification makes bindings show the unchanged cached
            // name again.
            OnPropertyChanged("Name");
        }

        protected override void DisposeManaged()
        {
            var disp = m_impl as IDisposable;
            if (disp != null)
                disp.Dispose();
        }

        /// <summary>
        /// Points the VM at uid, re-registers it in the lookup dictionary when the UID differs, and
        /// refreshes its name and implementation; edited_parts decides whether ResolvedSavedItem is
        /// announced.
        /// </summary>
        internal abstract void EditFromAPI(SavedItemUID uid, Autodesk.Pelvotor.Api.SavedItemParts edited_parts, bool full_change);

        #region Member Variables

        private readonly SavedItemTreeVM<ImplVM> m_treeVM;
        private readonly ImplVM m_impl;

        private String m_cached_name;
        private String m_edit_name;
        private bool m_editting_name;

        #endregion // Member Variables
    }

    public class SavedItemLeafVM<ImplVM> : SavedItemRep<ImplVM> where ImplVM : ISavedItemVMImpl
    {
        public SavedItemLeafVM(SavedItemUID item, ImplVM impl, SavedItemTreeVM<ImplVM> treeVM) : base("SavedItemLeafVM",
            impl, treeVM)
        {
            // No parts are flagged and the change is full, so no ResolvedSavedItem notification is
            // raised and the implementation refreshes completely.
            EditFromAPI(item, 0, true);
        }

        public override bool IsGroup
        {
            get { return false; }
        }

        public override bool IsExpanded
        {
            get { return false; }
            set { }
        }

        public override String ToString()
        {
            return CachedName;
        }

        internal override void EditFromAPI(SavedItemUID uid, Autodesk.Pelvotor.Api.SavedItemParts edited_parts,
            bool full_change)
        {
            // The lock is held for the whole update, so the Name assignment below only stores the
            // name instead of sending it back to the API.
            using (TreeVM.SuppressPropagateUpdate.Lock())
            {
                var pointing_to_different_item = false;
                // Uses the UID operator ==, so a new UID for the same resolved item keeps the
                // current key; on the first call UID is null and always differs. The old key is
                // removed first, and any other VM already registered under the new key is replaced
                // by this one.
                if (UID != uid)
                {
                    pointing_to_different_item = true;

                    if (UID != null)
                        TreeVM.VMLookupDict.Remove(UID);

                    UID = uid;

                    if (TreeVM.VMLookupDict.ContainsKey(UID))
                        TreeVM.VMLookupDict[UID] = this;
                    else
                        TreeVM.VMLookupDict.Add(UID, this);
                }

                // The item must resolve here; a null ResolvedSavedItem ends in a
                // NullReferenceException.
                Name = ResolvedSavedItem.DisplayName;

                Impl.EditFromResolvedSavedItem(pointing_to_different_item, full_change);

                // Constructors pass no parts, so this notification comes only from later API edits
                // that flag the API object.
                if (edited_parts.HasFlag(Autodesk.Pelvotor.Api.SavedItemParts.ApiObject))
                    OnPropertyChanged("ResolvedSavedItem");
            }
        }
    }

    public class SavedItemNodeVM<ImplVM> : SavedItemRep<ImplVM> where ImplVM : ISavedItemVMImpl
    {
        public SavedItemNodeVM(SavedItemUID item, ImplVM impl, SavedItemTreeVM<ImplVM> treeVM) : base("SavedItemNodeVM",
            impl, treeVM)
        {
            m_children = new System.Collections.ObjectModel.ObservableCollection<SavedItemRep<ImplVM>>();

            // The CollectionChanged handler is attached only after this first fill, so the initial
            // children are not treated as user drops.
            EditFromAPI(item, 0, true);
            m_children.CollectionChanged += Children_CollectionChanged;

            m_filtered_children = m_children;
            // The filtered view starts as Children itself; the recursive pass then builds filtered
            // copies wherever the current search hides something.
            UpdateSearchFilter(true);
        }

        public System.Collections.ObjectModel.ObservableCollection<SavedItemRep<ImplVM>> Children
        {
            get { return m_children; }
        }

        public System.Collections.ObjectModel.ObservableCollection<SavedItemRep<ImplVM>> FilteredChildren
        {
            get { return m_filtered_children; }
        }

        public override bool IsGroup
        {
            get { return true; }
        }

        public override bool IsExpanded
        {
            get { return m_is_expanded; }
            set
            {
                if (m_is_expanded != value)
                {
                    m_is_expanded = value;
                    OnPropertyChanged("IsExpanded");
                    // The tree VM is told only on expansion, not on collapse.
                    if (m_is_expanded)
                        TreeVM.OnExpanded(this);
                }
            }
        }

        public override String ToString()
        {
            return CachedName;
        }

        public void PreDispose()
        {
            Impl.PreDispose();
        }

        /// <summary>
        /// Returns true when this node's view was, or now is, a separate filtered copy, or, when
        /// recursing, when a descendant's was; Children_CollectionChanged uses true to call
        /// DoRootChanged. Replacing m_filtered_children raises no change notification here.
        /// </summary>
        internal bool UpdateSearchFilter(bool recurse)
        {
            var will_create_filtered_copy = m_filtered_children != Children;

            if (recurse)
            {
                // Children are filtered first so that IsFilteredIn below sees their updated
                // FilteredChildren; any child reporting IsGroup is cast to a node VM.
                foreach (var child in Children.Where(c => c.IsGroup).Cast<SavedItemNodeVM<ImplVM>>())
                {
                    var force_update = child.UpdateSearchFilter(recurse);
                    will_create_filtered_copy |= force_update;
                }
            }

            // The old copy stops forwarding drops before it is replaced.
            if (m_filtered_children != Children)
                m_filtered_children.CollectionChanged -= FilteredChildren_CollectionChanged;

            // With no search, or when the filter accepts this group's own name, all its children
            // are shown unfiltered; for example, if the filter matches a group named Alpha, every
            // child of Alpha stays visible.
            if (TreeVM.TextSearchFilter == null)
                m_filtered_children = Children;
            else if (IsThisFilteredIn)
                m_filtered_children = Children;
            else
            {
                will_create_filtered_copy = true;
                // Otherwise only matching children stay, and this copy gets its own handler for
                // drops.
                m_filtered_children = new System.Collections.ObjectModel.ObservableCollection<SavedItemRep<ImplVM>>(
                    Children.Where(c => IsFilteredIn(c)));
                m_filtered_children.CollectionChanged += FilteredChildren_CollectionChanged;
            }

            return will_create_filtered_copy;
        }

        private bool IsFilteredIn(SavedItemRep<ImplVM> node)
        {
            if (node.IsGroup)
            {
                var node_as_group = node as SavedItemNodeVM<ImplVM>;
                // A group stays in when its name matches or any descendant is still shown, so the
                // path down to every match remains visible.
                return node.IsThisFilteredIn || node_as_group.FilteredChildren.Any();
            }
            return node.IsThisFilteredIn;
        }

        private void Children_CollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Under the lock the change comes from an API update, so only this node is refiltered;
            // this is skipped while a filtered drop holds UpdatingFiltered.
            if (TreeVM.SuppressPropagateUpdate.IsLocked)
            {
                if (!TreeVM.UpdatingFiltered.IsLocked && UpdateSearchFilter(false))
                    TreeVM.DoRootChanged();
            }
            else
            {
                // Without the lock, only additions made from the UI are sent on as moves; removals
                // are not forwarded anywhere here.
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    // SuppressTreeEdits is held while the moves are made.
                    using (TreeVM.SuppressTreeEdits.Lock())
                    {
                        AddFromUI(e.NewItems, e.NewStartingIndex);
                    }
                }
            }

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                // Children.Clear in EditFromAPI raises Reset; the view falls back to the full
                // Children and is announced.
                m_filtered_children = Children;
                OnPropertyChanged("FilteredChildren");
            }
        }

        /// <summary>
        /// A drop into a filtered view uses filtered positions, so the index is mapped back to
        /// Children. For example, dropping at filtered index 2 places the item just after
        /// filtered item 1 in Children.
        /// </summary>
        private void FilteredChildren_CollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!TreeVM.SuppressPropagateUpdate.IsLocked && e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // While UpdatingFiltered is held, Children_CollectionChanged skips refiltering
                // this node during an API update.
                using (TreeVM.UpdatingFiltered.Lock())
                {
                    // If the filtered view is empty, or the items were dropped at index 0 with
                    // nothing after them, they go to the start of Children.
                    var where_to_place = 0;
                    if (FilteredChildren.Any())
                    {
                        if (e.NewStartingIndex != 0)
                        {
                            var before_dest = FilteredChildren[e.NewStartingIndex - 1];
                            // Counted without the dropped items, which leave their old places
                            // first when they move within this group.
                            where_to_place = Children.Where(c => !e.NewItems.Contains(c)).ToList().IndexOf(before_dest) + 1;
                        }
                        else if (e.NewItems.Count < FilteredChildren.Count)
                        {
                            // A drop at index 0 places the items just before the first filtered
                            // item that follows them. For example, with FilteredChildren [X, Y]
                            // after X is dropped at 0, X goes to Y's index in Children, or to 0 if
                            // Y is not there.
                            var after_dest = FilteredChildren[e.NewItems.Count];
                            where_to_place = Children.IndexOf(after_dest);
                            if (where_to_place < 0)
                                where_to_place = 0;
                        }
                    }

                    AddFromUI(e.NewItems, where_to_place);
                }
            }
        }

        /// <summary>
        /// Moves each dropped VM in the API from its current parent and index to this group, at
        /// consecutive indices from starting_index; two items dropped at 3 go to 3 and 4.
        /// </summary>
        private void AddFromUI(System.Collections.IList items, int starting_index)
        {
            var i = starting_index;
            foreach (var n in items)
            {
                var child = n as SavedItemRep<ImplVM>;
                var child_item = child.ResolvedSavedItem;

                var old_parent = child_item.Parent;
                var new_parent = ResolvedSavedItem as Autodesk.Pelvotor.Api.GroupItem;

                // The old index is read before the move, since MoveItem needs it.
                var old_index = old_parent.Children.IndexOf(child_item);

                // Selection is read before the move so that it can be restored if the re-keyed
                // child has left SelectedSavedItems.
                var will_be_selected = TreeVM.SelectedSavedItems.Contains(child);
                Impl.MoveItem(old_parent, old_index, new_parent, i++);
                // A move within the same group keeps the UID; a move to another group gives the
                // child a new UID from the tree VM and re-registers it without a full refresh.
                if (old_parent != new_parent) // if we are moving this to a new parent, update the child's vm
                {
                    var uid = TreeVM.MakeUID(child_item);
                    child.EditFromAPI(uid, 0, false);

                    if (will_be_selected && !TreeVM.SelectedSavedItems.Contains(child))
                        TreeVM.SelectedItems.Add(child);
                }
            }
        }

        internal override void EditFromAPI(SavedItemUID uid, Autodesk.Pelvotor.Api.SavedItemParts edited_parts,
            bool full_change)
        {
            using (TreeVM.SuppressPropagateUpdate.Lock())
            {
                var pointing_to_different_item = false;
                // Same as the leaf update; the children are rebuilt below only when the identity
                // changed or a full change is requested.
                if (UID != uid)
                {
                    pointing_to_different_item = true;

                    if (UID != null)
                        TreeVM.VMLookupDict.Remove(UID);

                    UID = uid;

                    if (TreeVM.VMLookupDict.ContainsKey(UID))
                        TreeVM.VMLookupDict[UID] = this;
                    else
                        TreeVM.VMLookupDict.Add(UID, this);
                }

                Name = ResolvedSavedItem.DisplayName;

                Impl.EditFromResolvedSavedItem(pointing_to_different_item, full_change);

                if (edited_parts.HasFlag(Autodesk.Pelvotor.Api.SavedItemParts.ApiObject))
                    OnPropertyChanged("ResolvedSavedItem");

                if (pointing_to_different_item || full_change)
                {
                    // Clear raises Reset, handled above; the Adds happen under the lock, so
                    // Children_CollectionChanged refilters instead of treating them as drops.
                    Children.Clear();

                    var group_item = ResolvedSavedItem as Autodesk.Pelvotor.Api.GroupItem;
                    if (group_item != null)
                        foreach (var child in group_item.Children)
                            Children.Add(TreeVM.MakeVM(child));
                }
            }
        }

        /// <summary>
        /// Returns the leaves shown by the current filter, depth first in filtered order; groups
        /// themselves are not included.
        /// </summary>
        public System.Collections.Generic.IEnumerable<SavedItemLeafVM<ImplVM>> Flatten()
        {
            return FilteredChildren.SelectMany(c =>
            {
                if (c.IsGroup)
                    return (c as SavedItemNodeVM<ImplVM>).Flatten();
                return new System.Collections.Generic.List<SavedItemLeafVM<ImplVM>>(new[] {c as SavedItemLeafVM<ImplVM>});
            });
        }

        /// <summary>
        /// Checks this node, then all direct children, then searches each group child in order, so
        /// a direct child with the name wins over a deeper match. The unfiltered Children are
        /// searched, and the first match, or null, is returned.
        /// </summary>
        public SavedItemRep<ImplVM> FindByName(String name)
        {
            if (Name == name)
                return this;
            foreach (var child in Children)
            {
                if (child.Name == name)
                    return child;
            }
            foreach (var child in Children)
            {
                if (child.IsGroup)
                {
                    var result = ((SavedItemNodeVM<ImplVM>) child).FindByName(name);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        #region Member Variables

        private readonly System.Collections.ObjectModel.ObservableCollection<SavedItemRep<ImplVM>> m_children;
        /// <summary>
        /// Either the same instance as m_children or a separate filtered copy that holds the
        /// FilteredChildren_CollectionChanged handler.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SavedItemRep<ImplVM>> m_filtered_children;
        private bool m_is_expanded;

        #endregion // Member Variables
    }
}

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    using Autodesk.Pelvotor.Api;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using Color = System.Windows.Media.Color;
    using Colors = System.Windows.Media.Colors;
    using Point = System.Windows.Point;
    using Syncfusion.Windows.Tools.Controls;
    using BrushConverter = System.Windows.Media.BrushConverter;
    using Brush = System.Windows.Media.Brush;
    using System.Windows.Media;
    using System.Windows;
    using System.Linq;

    /// <summary>
    /// A generic form of the UID in which a handler type, created once per closed generic type and
    /// shared, supplies the root item, references and resolution. Unlike the abstract class above,
    /// a missing reference throws during construction and an unresolvable item throws when read.
    /// </summary>
    public abstract class SavedItemUID<SavedItemHandlerType> where SavedItemHandlerType : ISavedItemHandler, new()
    {
        static ISavedItemHandler m_handle;
        readonly bool m_is_root;
        readonly bool m_is_guid;
        readonly Guid m_guid;
        readonly SavedItemReference m_reference;
        int? m_item_hash;

        internal static ISavedItemHandler SavedItemHandler
        {
            get
            {
                if (m_handle == null)
                {
                    // Not created until the first UID of this handler type needs it.
                    m_handle = new SavedItemHandlerType();
                }
                return m_handle;
            }
        }

        public SavedItemUID(SavedItem item)
        {
            if (item == SavedItemUID<SavedItemHandlerType>.SavedItemHandler.RootItem)
            {
                m_is_root = true;
                m_reference = null;
                m_guid = Guid.Empty;
                m_is_guid = false;
            }
            else if (item.Guid != Guid.Empty)
            {
                m_reference = SavedItemUID<SavedItemHandlerType>.SavedItemHandler.CreateReference(item);
                m_is_guid = true;
                m_guid = item.Guid;
                m_is_root = false;
                // Guid items need a reference too; a null one throws ArgumentException after the
                // fields are set.
                if (m_reference == null)
                {
                    throw new ArgumentException("Saved item does not resolve to anything in selection sets element", "item");
                }
            }
            else
            {
                m_guid = Guid.Empty;
                m_is_guid = false;
                m_is_root = false;
                m_reference = SavedItemUID<SavedItemHandlerType>.SavedItemHandler.CreateReference(item);
                if (m_reference == null)
                {
                    throw new ArgumentException("Saved item does not resolve to anything in selection sets element", "item");
                }
            }
        }

        /// <summary>
        /// This API UID may not be valid after reloading the file due to unplanned changes to either the RootItem or a GroupItem
        /// </summary>
        Autodesk.Pelvotor.Api.SavedItem TryResolvedSavedItem
        {
            get
            {
                if (m_is_root)
                {
                    return SavedItemUID<SavedItemHandlerType>.SavedItemHandler.RootItem;
                }
                else if (m_is_guid)
                {
                    return SavedItemUID<SavedItemHandlerType>.SavedItemHandler.ResolveGuid(m_guid);
                }
                else
                {
                    return SavedItemUID<SavedItemHandlerType>.SavedItemHandler.ResolveReference(m_reference);
                }
            }
        }

        public bool IsValid
        {
            get
            {
                return this.TryResolvedSavedItem != null;
            }
        }

        /// <summary>
        /// This API UID may not be valid after reloading the file due to unplanned changes to either the RootItem or a GroupItem
        /// </summary>
        public Autodesk.Pelvotor.Api.SavedItem ResolvedSavedItem
        {
            get
            {
                Autodesk.Pelvotor.Api.SavedItem si = this.TryResolvedSavedItem;
                // Unlike TryResolvedSavedItem, a missing item throws here, so callers that may
                // meet a removed item should check IsValid first.
                if (si == null)
                {
                    throw new System.InvalidOperationException("No valid saved item found for API usage");
                }
                return si;
            }
        }

        public override bool Equals(object rhs)
        {
            var lhs = this;
            // A null or non-UID argument is never equal.
            var uid1 = rhs as SavedItemUID<SavedItemHandlerType>;
            if ((object)uid1 == null)
                return false;
            SavedItem lhs_si = lhs.TryResolvedSavedItem;
            SavedItem rhs_si = uid1.TryResolvedSavedItem;
            // Same order as the abstract UID: root flag, then resolved items, then Guids, then
            // references, and otherwise an exception.
            if (lhs.m_is_root && uid1.m_is_root)
            {
                return true;
            }
            else if (lhs_si != null && rhs_si != null)
            {
                return lhs_si.Equals(rhs_si);
            }
            else if (lhs.m_guid != Guid.Empty && uid1.m_guid != Guid.Empty)
            {
                return lhs.m_guid.Equals(uid1.m_guid);
            }
            else if (lhs.m_reference != null && uid1.m_reference != null)
            {
                return lhs.m_reference.Equals(uid1.m_reference);
            }
            else
            {
                throw new System.InvalidOperationException("No valid way to Equals saved item UID found");
            }
        }

        /// <summary>
        /// The hash follows Equals: the current RootItem for the root, otherwise the resolved item
        /// (its hash kept from the first time it resolves, so a stored key still finds its entry
        /// after the item is removed), otherwise the Guid, otherwise the reference.
        /// </summary>
        public override int GetHashCode()
        {
            // The root is never cached, so its hash follows the current RootItem; other UIDs cache
            // the item's hash from the first call that resolves it.
            if (m_item_hash == null && !m_is_root)
                m_item_hash = this.TryResolvedSavedItem?.GetHashCode();
            if (m_is_root)
            {
                return SavedItemUID<SavedItemHandlerType>.SavedItemHandler.RootItem.GetHashCode();
            }
            else if (m_item_hash != null)
            {
                return m_item_hash.Value;
            }
            else if (m_guid != Guid.Empty)
            {
                return m_guid.GetHashCode();
            }
            else if (m_reference != null)
            {
                return m_reference.GetHashCode();
            }
            else
            {
                throw new System.InvalidOperationException("No valid way to hash saved item UID found");
            }
        }

        public static bool operator ==(SavedItemUID<SavedItemHandlerType> a, SavedItemUID<SavedItemHandlerType> b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            SavedItem a_si = a.TryResolvedSavedItem;
            SavedItem b_si = b.TryResolvedSavedItem;
            if (a.m_is_root && b.m_is_root)
            {
                return true;
            }
            if (a_si != null && b_si != null)
            {
                return a_si == b_si;
            }
            if (a.m_guid != Guid.Empty && b.m_guid != Guid.Empty)
            {
                return (a.m_guid == b.m_guid);
            }
            if (a.m_reference != null && b.m_reference != null)
            {
                return (a.m_reference == b.m_reference);
            }
            // Unlike the abstract UID's operator, a pair with no shared key throws instead of
            // returning false.
            throw new System.InvalidOperationException("No valid way to == saved item UID found");
        }

        public static bool operator !=(SavedItemUID<SavedItemHandlerType> a, SavedItemUID<SavedItemHandlerType> b)
        {
            return !(a == b);
        }
    }  

    /// <summary>
    /// The lookup dictionary and VM handler are static fields of each closed generic type, so all
    /// VMs of one DerivedVM type share one dictionary keyed by DerivedUID equality.
    /// </summary>
    public abstract class SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType> : BaseVM, Syncfusion.Windows.Tools.Controls.IVirtualTree
        where DerivedUID : SavedItemUID<SavedItemHandlerType>
        where DerivedVM : SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>
        where SavedItemHandlerType : ISavedItemHandler, new()
        where SavedItemVMHandlerType : ISavedItemVMHandler<DerivedUID, DerivedVM>, new()
    {
        readonly ObservableCollection<DerivedVM> m_children = new ObservableCollection<DerivedVM>();

        string m_cached_name;

        bool m_isgroup;

        static Dictionary<DerivedUID, DerivedVM> m_vm_lookup;
        static ISavedItemVMHandler<DerivedUID, DerivedVM> m_handle;

        double m_extent_height;
        bool m_is_expanded;
        int m_items_count;
        IVirtualTree m_parent;

        protected SavedItemVM(DerivedUID item)
        : base("SavedItemVM")
        {
            // EditFromAPI calls the abstract EditFromResolvedSavedItem from this base constructor,
            // so the override runs before the derived constructor body does.
            this.EditFromAPI(item);
        }

        public override string ToString()
        {
            return this.m_cached_name;
        }

        public ObservableCollection<DerivedVM> Children
        {
            get { return this.m_children; }
        }

        public static DerivedVM GetVM(SavedItem item)
        {
            // Builds a UID through the VM handler and indexes the dictionary, throwing
            // KeyNotFoundException when no VM is registered; TryGetVM returns false instead.
            return SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict[SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.SavedItemVMHandler.MakeUID(item)];
        }

        public static bool TryGetVM(SavedItem item, out DerivedVM vm)
        {
            return SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict.TryGetValue(SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.SavedItemVMHandler.MakeUID(item), out vm);
        }

        /// <summary>
        /// The name is handled specially because it's the only standard field in tree view data grids that is editable in WPF
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_cached_name;
            }
            set
            {
                if (value != this.m_cached_name)
                {
                    // During EditFromAPI the name is stored and announced; otherwise it is sent to
                    // the handler and the cached name stays unchanged.
                    if (this.UpdatingFromAPI)
                    {
                        this.m_cached_name = value;
                        OnPropertyChanged("Name");
                    }
                    else
                    {
                        SavedItemHandler.EditDisplayName(this.ResolvedSavedItem, value);
                    }
                }
            }
        }

        public bool IsGroup
        {
            get
            {
                return m_isgroup;
            }
        }

        /// <summary>
        /// If this saved item is no longer resolvable after an update from the API, accessing this value will throw
        /// </summary>
        public SavedItem ResolvedSavedItem
        {
            get
            {
                return UID.ResolvedSavedItem;
            }
        }

        /// <summary>
        /// A collection based GUI may slay an entire section of it's collection if one its group nodes can no longer be resolved, despite the fact that
        /// those child items may still be resolvable, depending on how the data has been modified in the API.  In such cases IsResolvable on the slayed 
        /// group nodes will return false, but the child nodes will still return true. 
        /// </summary>
        public bool IsResolvable
        {
            get
            {
                return UID.IsValid;
            }
        }

        internal void EditFromAPI(DerivedUID uid)
        {
            this.UpdatingFromAPI = true;
            try
            {
                bool find = false;
                // On the first call m_uid_set is false and the UIDs are not compared; after that
                // the UID operator == decides, and it throws when the two UIDs share no key.
                if (!m_uid_set || (this.UID != uid)) // uninstatiated or indeed differing from a pre-existing item
                {
                    find = true;
                    if (m_uid_set)
                    {
                        bool success = SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict.Remove(this.UID);
                    }
                    this.UID = uid;
                    m_uid_set = true;
                    if (SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict.ContainsKey(this.UID))
                    {
                        SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict[this.UID] = (DerivedVM)this;
                    }
                    else
                    {
                        SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict.Add(this.UID, (DerivedVM)this);
                    }
                    // Whether this VM is a group is set only when the identity changes.
                    m_isgroup = (this.ResolvedSavedItem is Autodesk.Pelvotor.Api.GroupItem);
                }
                // ResolvedSavedItem throws here if the new UID does not resolve.
                this.Name = this.ResolvedSavedItem.DisplayName;
                // find tells the override whether the VM now points at a different item.
                this.EditFromResolvedSavedItem(find);
            }
            finally
            {
                // Cleared even when resolving throws, so later Name sets go to the handler again.
                this.UpdatingFromAPI = false;
            }
        }

        internal DerivedUID UID { get; private set; }


        internal static Dictionary<DerivedUID, DerivedVM> VMLookupDict
        {
            get
            {
                if (m_vm_lookup == null)
                {
                    // Created on first use.
                    m_vm_lookup = new Dictionary<DerivedUID, DerivedVM>();
                }
                return m_vm_lookup;
            }
        }


        internal static ISavedItemVMHandler<DerivedUID, DerivedVM> SavedItemVMHandler
        {
            get
            {
                if (m_handle == null)
                {
                    m_handle = new SavedItemVMHandlerType();
                }
                return m_handle;
            }
        }

        /// <summary>
        /// Must be overridden to update the non-name related fields of the VM from the resolved saved item to which it refers
        /// </summary>
        protected abstract void EditFromResolvedSavedItem(bool identity_changed);


        /// Syncfusion.Windows.Tools.Controls.IVirtualTree interface implementation

        public double ExtentHeight
        {
            get { return m_extent_height; }
            set
            {
                // ExtentHeight, IsExpanded, ItemsCount and Parent raise PropertyChanged only when
                // the value changes; IsSelected raises nothing.
                if (m_extent_height != value)
                {
                    m_extent_height = value;
                    OnPropertyChanged("ExtentHeight");
                }
            }
        }

        public bool IsExpanded
        {
            get { return m_is_expanded; }
            set
            {
                if (m_is_expanded != value)
                {
                    m_is_expanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        public int ItemsCount
        {
            get { return m_items_count; }
            set
            {
                if (m_items_count != value)
                {
                    m_items_count = value;
                    OnPropertyChanged("ItemsCount");
                }
            }
        }

        public IVirtualTree Parent
        {
            get { return m_parent; }
            set
            {
                if (m_parent != value)
                {
                    m_parent = value;
                    OnPropertyChanged("Parent");
                }
            }
        }
        public bool IsSelected { get; set; }
        protected bool UpdatingFromAPI { get; private set; }

        private static ISavedItemHandler SavedItemHandler
        {
            get
            {
                // Uses the same lazily created handler instance as the UID class for this handler
                // type.
                return SavedItemUID<SavedItemHandlerType>.SavedItemHandler;
            }
        }


        /// <summary>
        /// UID may be in an invalid state during editting to new state that may cause an exception
        /// </summary>

        bool m_uid_set;
    }

}
