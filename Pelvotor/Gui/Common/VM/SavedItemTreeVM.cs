/*
 * Keeps a view-model tree that mirrors the API's saved-item hierarchy, using a UID-to-VM
 * dictionary to find the node each change event touches. OnSavedItemChanged applies insert, edit,
 * move, remove, replace and reset actions to the VM children collections, disposing removed
 * subtrees recursively and rebuilding the root when needed. The one-parameter class also runs a
 * throttled text filter through a BehaviorSubject, steps through matches with SearchNext, builds
 * range selections in tree order from filtered children, and raises rename and ensure-visible
 * events carrying root-excluded paths. Lockable flags are held while the tree edits itself:
 * SuppressTreeEdits turns change handling into a no-op, and SuppressExpandReposition silences
 * OnExpanded's scrolling. The four-parameter class is a leaner variant whose lookup dictionary and
 * item factories are static and reached through handler types.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Utilities;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    /// <summary>
    /// Subclasses supply UID creation, index paths, copying into the API and the per-item ImplVM;
    /// MakeVM wraps each ImplVM in a node or leaf rep that holds a reference back to this tree.
    /// </summary>
    public abstract class SavedItemTreeVM<ImplVM> : BaseVM where ImplVM: ISavedItemVMImpl
    {
        #region Member variables

        /// <summary>
        /// Top node, built from RootItem; MakePathTo drops it from every path, so it never appears
        /// in ensure-visible, rename or selection paths.
        /// </summary>
        private SavedItemNodeVM<ImplVM> m_root = null;

        /// <summary>
        /// Created lazily by VMLookupDict; GetVM, TryGetVM and SafeGetNodeVM read it by UID, and
        /// CleanUpVMsRecursively removes entries.
        /// </summary>
        private System.Collections.Generic.Dictionary<SavedItemUID, SavedItemRep<ImplVM>> m_vm_lookup = null;

        /// <summary>
        /// Stays null when the tree is built without filtering; SearchFilter then reads null and
        /// ignores writes.
        /// </summary>
        private System.Reactive.Subjects.BehaviorSubject<string> m_search_filter = null;

        /// <summary>
        /// Subscription feeding OnFilterChanged; it is not disposed anywhere in this class.
        /// </summary>
        private System.IDisposable m_search_observable = null;

        /// <summary>
        /// SearchNext's position in the flattened filtered list; OnFilterChanged sets it to null so
        /// that the next SearchNext starts from the top.
        /// </summary>
        private System.Collections.Generic.IEnumerator<SavedItemRep<ImplVM>> m_searched_enumerator = null;

        /// <summary>
        /// Groups that SearchNext expanded for the previous match; they are collapsed again on the
        /// next step.
        /// </summary>
        private System.Collections.Generic.IEnumerable<SavedItemRep<ImplVM>> m_last_search_expanded = null;

        #endregion

        #region Events

        /// <summary>
        /// Raised by RaiseRename after the item has been scrolled into view; the args carry the
        /// same root-excluded path.
        /// </summary>
        public event EventHandler<SavedItemRenameEventArgs<ImplVM>> RenameRequested;
        /// <summary>
        /// Always raised inside a SuppressExpandReposition lock, so expansions triggered by
        /// handlers do not re-scroll via OnExpanded.
        /// </summary>
        public event EventHandler<SavedItemEnsureVisibleEventArgs<ImplVM>> EnsureVisible;

        #endregion

        #region Implement the stuff

        /// <summary>
        /// MakeVM and InsertSavedSet use this to choose between node and leaf and between inserting
        /// inside or beside an item.
        /// </summary>
        public virtual bool IsGroup(SavedItem item)
        {
            return item.IsGroup;
        }
        
        /// <summary>
        /// TryGetVM and SafeGetNodeVM catch exceptions thrown here; GetVM and MakeVM let them
        /// propagate.
        /// </summary>
        public abstract SavedItemUID MakeUID(SavedItem item);

        /// <summary>
        /// SavedItemsComparison compares two of these element by element to order items in tree
        /// order.
        /// </summary>
        public abstract System.Collections.ObjectModel.Collection<int> CreateIndexPath(Autodesk.Pelvotor.Api.SavedItem item);

        /// <summary>
        /// AddSavedSet reads back the last child of RootItem after this call, so the copy is
        /// expected to be appended there.
        /// </summary>
        public abstract void AddCopy(SavedItem item);

        /// <summary>
        /// InsertSavedSet reads back parent.Children[index] after this call to find the inserted
        /// item.
        /// </summary>
        public abstract void InsertCopy(GroupItem parent, int index, SavedItem item);

        public abstract GroupItem RootItem { get; }

        /// <summary>
        /// SearchNext compares this with the current match, and OnFilterChanged casts it to
        /// SavedItemRep to scroll it into view.
        /// </summary>
        public abstract object SelectedItem { get; set; }

        protected abstract ImplVM MakeItem(SavedItem item);

        #endregion

        #region Props

        public SavedItemNodeVM<ImplVM> Root
        {
            get { return m_root; }
            // Raises a change only when a different instance is assigned; DoRootChanged forces a
            // notification for the same instance.
            set
            {
                if (m_root != value)
                {
                    m_root = value;
                    OnPropertyChanged("Root");
                }
            }
        }

        /// <summary>
        /// Typed as object for binding, but SelectedSavedItems casts every element, so only
        /// SavedItemRep instances may be added.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> SelectedItems { get; } = new System.Collections.ObjectModel.ObservableCollection<object>();

        public System.Collections.Generic.IEnumerable<SavedItemRep<ImplVM>> SelectedSavedItems
        {
            get { return SelectedItems.Cast<SavedItemRep<ImplVM>>();  }
        }

        /// <summary>
        /// Built on first access, so callers never see null from here.
        /// </summary>
        public System.Collections.Generic.Dictionary<SavedItemUID, SavedItemRep<ImplVM>> VMLookupDict
        {
            get
            {
                if ( m_vm_lookup == null )
                {
                    m_vm_lookup = new System.Collections.Generic.Dictionary<SavedItemUID, SavedItemRep<ImplVM>>();
                }

                return m_vm_lookup;
            }
        }

        public Lockable SuppressExpandReposition { get; } = new Lockable();

        public Lockable SuppressPropagateUpdate { get; } = new Lockable();

        public Lockable SuppressTreeEdits { get; } = new Lockable();

        public Lockable UpdatingFiltered { get; } = new Lockable();

        /// <summary>
        /// A write does not filter immediately: it pushes the value into the subject, and
        /// OnFilterChanged runs later on the throttled subscription. Writing the current value, or
        /// writing when filtering is off, does nothing.
        /// </summary>
        public string SearchFilter
        {
            get { return m_search_filter?.Value; }
            set
            {
                if (m_search_filter != null && m_search_filter.Value != value)
                {
                    m_search_filter.OnNext(value);
                    OnPropertyChanged("SearchFilter");
                }
            }
        }

        /// <summary>
        /// Null while the filter text is null or empty; otherwise rebuilt from the text on each
        /// filter change.
        /// </summary>
        public TextFilter TextSearchFilter { get; private set; }

        private bool m_has_models = false;

        public bool HasModels
        {
            get { return m_has_models; }
            set
            {
                if (m_has_models != value)
                {
                    m_has_models = value;
                    OnPropertyChanged("HasModels");
                }
            }
        }

        /// <summary>
        /// Recomputes HasModels from the main document's model count; it is false when there is no
        /// document or no model collection.
        /// </summary>
        private void OnModelsCollectionChanged(object sender, EventArgs e)
        {
            if (Autodesk.Pelvotor.Api.Application.MainDocument?.Models != null)
            {
                HasModels = Autodesk.Pelvotor.Api.Application.MainDocument.Models.Count > 0;
            }
            else
            {
                HasModels = false;
            }
        }

#endregion

        #region Lifetime

        /// <summary>
        /// With filtering enabled, a subject and subscription are created before the models handler
        /// is hooked; without filtering, SearchFilter stays inert.
        /// </summary>
        protected SavedItemTreeVM(bool with_filtering) : base("SavedItemTreeVM")
        {
            if (with_filtering)
            {
                // Starts with an empty string, so SearchFilter reads "" and the subscription
                // receives that initial value once, which OnFilterChanged ignores while Root is
                // null.
                m_search_filter = new System.Reactive.Subjects.BehaviorSubject<string>("");

                try
                {

                    // Waits for 750 ms without a new value before emitting, then marshals
                    // OnFilterChanged onto the dispatcher of the constructing thread; if this
                    // setup throws, the fallback subscribes directly, so filter changes then run
                    // synchronously on the setter's thread.
                    m_search_observable = m_search_filter.
                                           Throttle(TimeSpan.FromMilliseconds(750)).
                                           ObserveOnDispatcher().
                                           Subscribe(OnFilterChanged);
                }
                catch
                {
                    m_search_observable = m_search_filter.Subscribe(OnFilterChanged);
                }
            }

            // The direct call sets HasModels for the models present at construction;
            // DisposeManaged removes this handler again.
            Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged += OnModelsCollectionChanged;
            OnModelsCollectionChanged(this, null);
        }

        /// <summary>
        /// Unhooks the models handler, disposes the whole VM tree without touching dictionary
        /// entries one by one, then clears the dictionary in a single step and drops Root.
        /// </summary>
        protected override void DisposeManaged()
        {
            base.DisposeManaged();
            if(Autodesk.Pelvotor.Api.Application.MainDocument != null)
            {
                if (Autodesk.Pelvotor.Api.Application.MainDocument.Models != null)
                {
                    Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged -= OnModelsCollectionChanged;
                }
            }

            if (Root != null)
            {
                CleanUpVMsRecursively(Root, false);
            }

            VMLookupDict.Clear();
            Root = null;
        }

#endregion

        #region Filtering

        /// <summary>
        /// Ignores val and reads SearchFilter, which holds the subject's current value; the search
        /// cursor is cleared so SearchNext restarts over the new match set.
        /// </summary>
        private void OnFilterChanged(string val)
        {
            if (Root == null)
            {
                return;
            }

            m_searched_enumerator = null;
            m_last_search_expanded = null;

            if (string.IsNullOrEmpty(SearchFilter))
            {
                TextSearchFilter = null;
            }
            else
            {
                TextSearchFilter = new TextFilter( SearchFilter );
            }

            // When the root reports that filtering changed the visible tree, DoRootChanged
            // re-raises Root so that bound views re-read it.
            if (Root.UpdateSearchFilter(true))
            {
                DoRootChanged();
            }

            // Clearing the filter scrolls the current selection back into view; a non-empty filter
            // instead expands the ancestors of the first 32 flattened matches.
            if (string.IsNullOrEmpty(SearchFilter))
            {
                var selection_start = SelectedItem as SavedItemRep<ImplVM>;
                if (selection_start != null)
                {
                    var path_to = MakePathTo(selection_start);
                    RaiseEnsureVisible(path_to);
                }
            }
            else
            {
                // The lock stops OnExpanded from scrolling once for every group opened here.
                using (SuppressExpandReposition.Lock())
                {
                    foreach (var m in FlattenFilteredList(Root).Take(32))
                    {
                        // Passing false leaves the match itself out, so only its ancestor groups
                        // are expanded.
                        var path_to = MakePathTo(m, false);
                        foreach (var p in path_to)
                        {
                            if (p.IsGroup)
                            {
                                p.IsExpanded = true;
                            }
                        }
                    }
                }
            }
        }

#endregion

        #region Tree edit messages

        /// <summary>
        /// Skipped entirely while SuppressTreeEdits is held; every other action runs under
        /// SuppressPropagateUpdate. A parent that cannot be resolved to a node VM makes Insert,
        /// EditInPlace, Move and Remove do nothing.
        /// </summary>
        protected void OnSavedItemChanged(SavedItemChangedEventArgs e)
        {
            if (SuppressTreeEdits.IsLocked)
            {
                return;
            }

            using (SuppressPropagateUpdate.Lock())
            {
                switch (e.Action)
                {
                case SavedItemChangedAction.Insert:
                    {
                        SavedItemNodeVM<ImplVM> new_parent = SafeGetNodeVM(e.NewParent);
                        if (new_parent != null)
                        {
                            SavedItemRep<ImplVM> new_item = MakeVM(e.NewItem);
                            new_parent.Children.Insert(e.NewIndex, new_item);
                        }
                    }
                    break;

                // Keeps the same VM instance at OldParent/OldIndex and only updates it with the
                // new UID and edited parts.
                case SavedItemChangedAction.EditInPlace:
                    {
                        SavedItemNodeVM<ImplVM> new_parent = SafeGetNodeVM(e.OldParent);
                        if (new_parent != null)
                        {
                            SavedItemRep<ImplVM> old_item = new_parent.Children[e.OldIndex];

                            old_item.EditFromAPI(MakeUID(e.NewItem), e.EditedParts, false);
                        }
                    }
                    break;

                // Removing before inserting means NewIndex counts positions after the removal:
                // moving A from 0 to 2 in [A,B,C] gives [B,C] and then [B,C,A].
                case SavedItemChangedAction.Move:
                    {
                        SavedItemNodeVM<ImplVM> old_parent = SafeGetNodeVM(e.OldParent);
                        SavedItemNodeVM<ImplVM> new_parent = SafeGetNodeVM(e.NewParent);
                        if ((old_parent != null) && ( new_parent != null ))
                        {
                            SavedItemRep<ImplVM> old_item = old_parent.Children[e.OldIndex];

                            old_parent.Children.RemoveAt(e.OldIndex);
                            new_parent.Children.Insert(e.NewIndex, old_item);

                            old_item.EditFromAPI(MakeUID(e.NewItem), e.EditedParts, false);
                        }
                    }
                    break;

                // For a group, Root is set to null and then restored, which raises two Root
                // notifications around the removal; the subtree is disposed afterwards with
                // manual_remove true so its lookup entries go too.
                case SavedItemChangedAction.Remove:
                    {
                        SavedItemNodeVM<ImplVM> old_parent = SafeGetNodeVM(e.OldParent);
                        if (old_parent != null)
                        {
                            SavedItemRep<ImplVM> old_item = old_parent.Children[e.OldIndex];
                            var suppressed_root = Root;
                            if (old_item.IsGroup)
                            {
                                Root = null;
                            }

                            old_parent.Children.RemoveAt(e.OldIndex);

                            if (old_item.IsGroup)
                            {
                                Root = suppressed_root;
                            }

                            CleanUpVMsRecursively(old_item, true);
                        }
                    }
                    break;

                case SavedItemChangedAction.Replace:
                {
                    // With no tree (not built yet, or disposed) there is nothing to mirror.
                    if (Root == null)
                        break;
                    // Replacing the root item rebuilds everything: the old tree is disposed
                    // without per-entry removal, the dictionary is cleared and a fresh root VM is
                    // made.
                    if ((e.OldItem == Root.ResolvedSavedItem) || (e.NewItem == Root.ResolvedSavedItem))
                    {
                        if (Root != null)
                        {
                            CleanUpVMsRecursively(Root, false);
                        }

                        VMLookupDict.Clear();
                        MakeRootVM();
                    }
                    else
                    {
                        // When the old parent is unknown, the old VM is found by its item's UID
                        // instead, and only the insertion into the new parent takes place.
                        SavedItemNodeVM<ImplVM> old_parent = SafeGetNodeVM(e.OldParent);
                        SavedItemNodeVM<ImplVM> new_parent = SafeGetNodeVM(e.NewParent);
                        SavedItemRep<ImplVM> old_item = null;
                        if (old_parent != null)
                        {
                            old_item = old_parent.Children[e.OldIndex];
                        }
                        else
                        {
                            old_item = GetVM(e.OldItem);
                        }
                        var suppressed_root = Root;
                        if (old_item.IsGroup)
                        {
                            Root = null;
                        }

                        bool do_cleanup = true;
                        // Same parent and same index: the existing VM is edited in place and kept,
                        // so no cleanup follows. Otherwise a new VM takes the old one's expansion
                        // state and replaces it in the tree.
                        if ( ( new_parent == old_parent ) && ( e.NewIndex == e.OldIndex ) )
                        {
                            do_cleanup = false;
                            old_item.EditFromAPI( MakeUID( e.NewItem ), e.EditedParts, true );
                        }
                        else
                        {
                            var new_vm = MakeVM( e.NewItem );
                            // Copying IsExpanded under this lock stops OnExpanded from scrolling
                            // for the new VM.
                            using ( SuppressExpandReposition.Lock() )
                            {
                                new_vm.IsExpanded = old_item.IsExpanded;
                            }

                            old_parent?.Children.RemoveAt( e.OldIndex );
                            new_parent.Children.Insert( e.NewIndex, new_vm );
                        }

                        if (old_item.IsGroup)
                        {
                            Root = suppressed_root;
                        }

                        if (do_cleanup)
                        {
                            CleanUpVMsRecursively(old_item, true);
                        }
                    }
                }
                break;

                case SavedItemChangedAction.Reset:
                    Reset();
                    break;

                default:
                    // Unknown actions throw rather than leaving the VM tree out of step with the
                    // API.
                    throw new System.ArgumentException("Unknown enumeration value SavedItemChangedAction", "e");
                }
            }
        }

        /// <summary>
        /// Ignored while SuppressTreeEdits is held. Root is detached before teardown so bindings
        /// see null while the old VMs are disposed; the filter is cleared and a new root is built
        /// from RootItem.
        /// </summary>
        protected void Reset()
        {
            if (SuppressTreeEdits.IsLocked)
            {
                return;
            }
            using (SuppressPropagateUpdate.Lock())
            {
                var old_root = Root;
                Root = null;
                if (old_root != null)
                {
                    CleanUpVMsRecursively(old_root, false);
                }

                VMLookupDict.Clear();
                // Only reaches the subject when filtering is on; null differs from the stored
                // value there, so OnFilterChanged later runs against the rebuilt root.
                SearchFilter = null;

                MakeRootVM();
            }
        }

        /// <summary>
        /// With manual_remove, the dictionary entry is dropped only when it maps to this very
        /// instance, so a newer VM already registered under the same UID survives. Groups are
        /// PreDisposed, then their children are cleaned, and each rep is disposed after its
        /// children.
        /// </summary>
        private void CleanUpVMsRecursively(SavedItemRep<ImplVM> start, bool manual_remove)
        {
            if (manual_remove)
            {
                SavedItemRep<ImplVM> check = null;
                if (VMLookupDict.TryGetValue(start.UID, out check))
                {
                    if (check == start)
                    {
                        VMLookupDict.Remove(start.UID);
                    }
                }
            }

            if (start.IsGroup)
            {
                SavedItemNodeVM<ImplVM> as_group = start as SavedItemNodeVM<ImplVM>;
                as_group.PreDispose();

                var children = as_group.Children;
                foreach(var c in children)
                {
                    CleanUpVMsRecursively(c, manual_remove);
                }
            }

            start.Dispose();
        }

#endregion
        
        #region Misc

        /// <summary>
        /// Sets the field directly to bypass the setter's equality check; the null notification and
        /// the one that follows make bound views drop and re-read the same root instance.
        /// </summary>
        public void DoRootChanged()
        {
            var old_root = Root;
            m_root = null;
            OnPropertyChanged("Root");
            m_root = old_root;
            OnPropertyChanged("Root");
        }

        #endregion

        #region VM handling

        protected void MakeRootVM()
        {
            // The cast gives null when IsGroup reports that RootItem is not a group.
            Root = MakeVM(RootItem) as SavedItemNodeVM<ImplVM>;
        }

        /// <summary>
        /// Each rep receives the item's UID, a fresh ImplVM from MakeItem and this tree.
        /// </summary>
        public SavedItemRep<ImplVM> MakeVM(SavedItem item)
        {
            if (IsGroup(item))
            {
                return new SavedItemNodeVM<ImplVM>(MakeUID(item), MakeItem(item), this);
            }

            return new SavedItemLeafVM<ImplVM>(MakeUID(item), MakeItem(item), this);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an item without a registered VM,
        /// and exceptions from MakeUID propagate.
        /// </summary>
        public SavedItemRep<ImplVM> GetVM(SavedItem item)
        {
            return VMLookupDict[MakeUID(item)];
        }

        // PURPOSE: for some reason, pretty often, we throw exceptions in the UID making
        // this does a safe Try pattern which is still sensible (but requires a "search" for the item)
        public bool TryGetVM(SavedItem item, out SavedItemRep<ImplVM> vm)
        {
            SavedItemUID uid = null;
            try
            {
                uid = MakeUID(item);
            }
            catch { }

            // A UID that could not be made is reported as not found.
            if (uid != null)
            {
                return VMLookupDict.TryGetValue(uid, out vm);
            }

            vm = null;
            return false;
        }

        // PURPOSE: for some reason, pretty often, we throw exceptions in the UID making
        // this does a safe Try pattern which is still sensible (but requires a "search" for the item)
        private SavedItemNodeVM<ImplVM> SafeGetNodeVM(SavedItem item)
        {
            SavedItemUID uid = null;
            try
            {
                uid = MakeUID(item);
            }
            catch { }

            if (uid == null)
            {
                return null;
            }

            SavedItemRep<ImplVM> node;
            if (VMLookupDict.TryGetValue(uid, out node))
            {
                return node as SavedItemNodeVM<ImplVM>;
            }
            return null;
        }

        #endregion


        #region Extensions
        /// <summary>
        /// Delegates to Root, so Root must be built before this is called.
        /// </summary>
        public SavedItemRep<ImplVM> FindByName(string name)
        {
            return Root.FindByName(name);
        }

        // makes a fresh folder with the given name, then improves the name to be unique within the given group
        protected static FolderItem MakeNewFolder(GroupItem uniqueness, string display_name)
        {
            var folder = new FolderItem();
            folder.Guid = Guid.NewGuid();
            folder.DisplayName = display_name;
            folder.MakeDisplayNameUnique(uniqueness);
            return folder;
        }

        // Insert a new item above, inside or below an existing item, returns the new item
        protected SavedItemRep<ImplVM> InsertItem(Autodesk.Pelvotor.Api.SavedItem reference, System.Func<GroupItem, SavedItem> set_maker, bool above = false, bool do_rename = true)
        {
            SavedItemRep<ImplVM> new_insertion = null;
            if (reference == null)
            {
                new_insertion = AddSavedSet(set_maker);
            }
            else
            {
                new_insertion = InsertSavedSet(reference, set_maker, above);
            }

            if (do_rename)
            {
                RaiseRename(new_insertion, true);
            }

            return new_insertion;
        }

        // insert an item at the end of the root folder contents
        private SavedItemRep<ImplVM> AddSavedSet(System.Func<GroupItem, SavedItem> set_maker)
        {
            // set_maker receives the group the item will live in, here RootItem.
            AddCopy(set_maker.Invoke(RootItem));

            var inserted = RootItem.Children[RootItem.Children.Count - 1];
            return GetVM(inserted);
        }

        // insert an item into a particular context, either inside, above or below-by-one from a target.
        private SavedItemRep<ImplVM> InsertSavedSet(SavedItem selected, System.Func<GroupItem, SavedItem> set_maker, bool above)
        {
            var selected_as_group = selected as GroupItem;
            if (IsGroup(selected) && (selected_as_group != null) && !above)
            {
                InsertCopy(selected_as_group, 0, set_maker.Invoke(selected_as_group));
                return GetVM(selected_as_group.Children[0]);
            }
            else
            {
                var parent = selected.Parent;
                int i = parent.Children.IndexOf(selected);
                int insert_at = i + (above ? 0 : 1);
                InsertCopy(parent, insert_at, set_maker.Invoke( parent ) );
                return GetVM(parent.Children[insert_at]);
            }
        }

        // kick off the rename stuff
        protected virtual void RaiseRename(SavedItemRep<ImplVM> start_vm, bool is_new_item)
        {
            // A VM missing from its parent's filtered children, for example one hidden by the
            // filter, is added there under SuppressPropagateUpdate so it can be shown for editing.
            var all_siblings = start_vm.GetParent().FilteredChildren;

            bool must_do_replacement = !all_siblings.Contains(start_vm);
            if (must_do_replacement)
            {
                using (SuppressPropagateUpdate.Lock())
                {
                    all_siblings.Add(start_vm);
                }
            }

            var path_list = MakePathTo(start_vm, true);
            RaiseEnsureVisible(path_list);

            RenameRequested?.Invoke(this, new SavedItemRenameEventArgs<ImplVM>(path_list, is_new_item));
        }

        protected virtual void RaiseEnsureVisible(SavedItemRep<ImplVM> vm_item)
        {
            var path_list = MakePathTo(vm_item, true);
            RaiseEnsureVisible(path_list);
        }

        /// <summary>
        /// Holding the lock while handlers run keeps expansions they cause from triggering
        /// OnExpanded's repositioning.
        /// </summary>
        protected virtual void RaiseEnsureVisible(System.Collections.Generic.IList<SavedItemRep<ImplVM>> path_to_data)
        {
            using (SuppressExpandReposition.Lock())
            {
                EnsureVisible?.Invoke(this, new SavedItemEnsureVisibleEventArgs<ImplVM>(path_to_data));
            }
        }

        /// <summary>
        /// Walks parent links upward, drops the last entry (the root), then reverses. For R &gt; G
        /// &gt; L, include_start gives [L,G,R] → [L,G] → [G,L]; without it the result is [G]. A
        /// null start yields an empty list.
        /// </summary>
        protected System.Collections.Generic.IList<SavedItemRep<ImplVM>> MakePathTo(SavedItemRep<ImplVM> start_vm, bool include_start = true)
        {
            var path_to = new System.Collections.Generic.List<SavedItemRep<ImplVM>>();
            if (start_vm == null)
            {
                return path_to;
            }

            if (include_start)
            {
                path_to.Add(start_vm);
            }

            var next = start_vm.GetParent();
            while(next != null)
            {
                path_to.Add(next);
                next = next.GetParent();
            }

            // remove the root element, it's not visible
            path_to.RemoveAt(path_to.Count - 1);

            // put the hierarchy the right way around
            path_to.Reverse();
            return path_to;
        }

        // Get the API items back out of a selection of VM items, excluding those that can't actually be resolved.
        public static System.Collections.Generic.IEnumerable<SavedItem> GetSavedItems(System.Collections.Generic.IEnumerable<SavedItemRep<ImplVM>> vm_selection)
        {
            // Lazy: resolution is checked when the sequence is enumerated, and VMs whose item does
            // not resolve are skipped.
            return vm_selection.Where(i => i.ResolvedSavedItem != null).Select(i => i.ResolvedSavedItem);
        }

        // main sort method, extend in child classes as needed.
        protected void SortSavedItems(System.Collections.Generic.List<SavedItem> original_items)
        {
            original_items.Sort(SavedItemsComparison);
        }

        /// <summary>
        /// Lexicographic on index paths: [0,2] against [0,3] gives -1; for [0,2] against [0,2,1]
        /// the shared prefix is equal, so 2 − 3 gives -1 and a container sorts before its children.
        /// </summary>
        private int SavedItemsComparison(SavedItem x, SavedItem y)
        {
            var create_x = CreateIndexPath(x);
            var create_y = CreateIndexPath(y);

            for( int i = 0, N = Math.Min( create_x.Count, create_y.Count ) ; i < N ; i++ )
            {
                if (create_x[i] < create_y[i])
                {
                    return -1;
                }
                if (create_x[i] > create_y[i])
                {
                    return 1;
                }
            }

            return create_x.Count - create_y.Count;
        }

        /// <summary>
        /// Compares every pair, so the cost grows with the square of the count. An item is dropped
        /// when any listed item is its ancestor, and the input order is kept. Listing folder F and
        /// its child C returns only F; an item listed twice is kept twice because it is not its own
        /// ancestor.
        /// </summary>
        protected static System.Collections.Generic.IList<SavedItem> RemoveIncludedChildren( System.Collections.Generic.IEnumerable<SavedItem> original_items )
        {
            var all_remove = new System.Collections.Generic.HashSet<SavedItem>();
            foreach (var c in original_items)
            {
                foreach (var m in original_items)
                {
                    if (IsRelated(c, m))
                    {
                        all_remove.Add(c);
                    }
                }

            }


            var final_items = new System.Collections.Generic.List<SavedItem>();
            foreach (var c in original_items)
            {
                if (!all_remove.Contains(c))
                {
                    final_items.Add(c);
                }
            }

            return final_items;
        }

        /// <summary>
        /// Walks candidate1's parent chain, so the result is true only when candidate2 is a strict
        /// ancestor, and false for the same item.
        /// </summary>
        protected static bool IsRelated(SavedItem candidate1, SavedItem candidate2)
        {
            var parent = candidate1.Parent;
            if (parent == candidate2)
            {
                return true;
            }
            else if (parent != null)
            {
                return IsRelated(parent, candidate2);
            }
            return false;
        }

        /// <summary>
        /// Three starts are possible. If the selection differs from the last match, the search
        /// resumes after the selection, or, for a group not filtered in, at its first filtered
        /// child. With no cursor or no selection, it starts at the top. Otherwise it continues; at
        /// the end it wraps to the first match.
        /// </summary>
        public void SearchNext(bool select_item)
        {
            if ((SelectedItem != null) && ((m_searched_enumerator == null) || (SelectedItem != m_searched_enumerator.Current)))
            {
                // this makes shift+enter traversal enter a group fully, hence the semantic check
                var selected_as_group = SelectedItem as SavedItemRep<ImplVM>;
                if ((selected_as_group != null) && (selected_as_group.IsGroup) && (!selected_as_group.IsThisFilteredIn))
                {
                    var as_group = SelectedItem as SavedItemNodeVM<ImplVM>;
                    var first_child = as_group?.FilteredChildren?.FirstOrDefault();
                    if (first_child != null)
                    {
                        m_searched_enumerator = FlattenFilteredList(Root).SkipWhile(s => s != first_child).GetEnumerator();
                    }
                }
                else // just reset the flatten, skip to current item, move next - *this* preserves traversal across structure changes better
                {
                    m_searched_enumerator = FlattenFilteredList(Root).SkipWhile(s => s != SelectedItem).GetEnumerator();
                    // This lands on the selected item, so the MoveNext below advances past it to
                    // the following match.
                    m_searched_enumerator.MoveNext();
                }
                m_last_search_expanded = null;
            }
            else if ((m_searched_enumerator == null) || (SelectedItem == null))
            {
                // this is a restart from the start
                m_searched_enumerator = FlattenFilteredList(Root).GetEnumerator();
                m_last_search_expanded = null;
            }

            var gotten_more = m_searched_enumerator.MoveNext();
            if (!gotten_more)
            {
                // start back at the beginning and go
                m_searched_enumerator = FlattenFilteredList(Root).GetEnumerator();
                m_searched_enumerator.MoveNext();
            }

            // Everything after this is skipped when no match is current.
            if (m_searched_enumerator.Current != null)
            {
                // unexpand older silly groups
                if (m_last_search_expanded != null)
                {
                    // Only groups that this method opened itself were recorded, so groups the user
                    // had expanded stay open.
                    foreach (var item in m_last_search_expanded)
                    {
                        item.IsExpanded = false;
                    }
                }

                // expand this item, get it into view
                var new_item = m_searched_enumerator.Current;
                var new_last_search = new System.Collections.Generic.List<SavedItemRep<ImplVM>>();

                var path_to = MakePathTo(new_item);
                foreach (var item in path_to)
                {
                    // Groups that are already expanded are not recorded, so a later step will not
                    // collapse them.
                    if (item.IsGroup && !item.IsExpanded)
                    {
                        item.IsExpanded = true;
                        new_last_search.Add(item);
                    }
                }
                m_last_search_expanded = new_last_search;
                RaiseEnsureVisible( new_item );

                if (select_item)
                {
                    // The selection is replaced by the match, not extended.
                    SelectedItems.Clear();
                    SelectedItems.Add(new_item);
                }
            }
        }

        public System.Collections.Generic.IEnumerable<SavedItemLeafVM<ImplVM>> Flatten()
        {
            return Root.Flatten();
        }

        /// <summary>
        /// Selected groups expand to their leaves and selected leaves pass through; when no group
        /// is selected, the cast alone is used. A group selected together with one of its leaves
        /// yields that leaf twice.
        /// </summary>
        public System.Collections.Generic.IEnumerable<SavedItemLeafVM<ImplVM>> FlattenSelectedRaw()
        {
            if (SelectedSavedItems.Any(i => i.IsGroup))
            {
                return SelectedSavedItems.SelectMany<SavedItemRep<ImplVM>, SavedItemLeafVM<ImplVM>>(c => {
                    if (c.IsGroup)
                    {
                        return (c as SavedItemNodeVM<ImplVM>).Flatten();
                    }

                    var single = new System.Collections.Generic.List<SavedItemLeafVM<ImplVM>>();
                    single.Add(c as SavedItemLeafVM<ImplVM>);
                    return System.Linq.Enumerable.AsEnumerable(single);
                });
            }

            return SelectedSavedItems.Cast<SavedItemLeafVM<ImplVM>>();
        }

        public System.Collections.Generic.IEnumerable<SavedItemLeafVM<ImplVM>> FlattenSelected()
        {
            // Distinct removes leaves reached both directly and through a selected ancestor group.
            return FlattenSelectedRaw().Distinct();
        }

        /// <summary>
        /// Depth-first, pre-order and lazy, so it is rebuilt on each call. A group appears only
        /// when its own name matches TextSearchFilter and is followed by its matching descendants;
        /// a leaf appears only when IsThisFilteredIn is set. TextSearchFilter is read for every
        /// group encountered.
        /// </summary>
        private System.Collections.Generic.IEnumerable<SavedItemRep<ImplVM>> FlattenFilteredList(SavedItemNodeVM<ImplVM> node)
        {
            return node.FilteredChildren.SelectMany(c =>
            {
                var single = new System.Collections.Generic.List<SavedItemRep<ImplVM>>() { c };
                if (c.IsGroup)
                {
                    var subitems = FlattenFilteredList(c as SavedItemNodeVM<ImplVM>);
                    if (TextSearchFilter.Matches(c.Name))
                    {
                        return single.Concat(subitems);
                    }
                    else
                    {
                        return subitems;
                    }
                }
                else if (c.IsThisFilteredIn)
                {
                    return single;
                }
                else
                {
                    return new System.Collections.Generic.List<SavedItemRep<ImplVM>>();
                }
            });
        }

        // Using the filtered list - build a *range* between two points in strict tree order
        public System.Collections.Generic.IList<SavedItemRep<ImplVM>> BuildSelection(SavedItemRep<ImplVM> start, SavedItemRep<ImplVM> end)
        {
            var res = new System.Collections.Generic.List<SavedItemRep<ImplVM>>();
            if (start == null)
            {
                res.Add(end);
                return res;
            }

            if (end == null)
            {
                res.Add(start);
                return res;
            }

            var start_path = MakePathTo(start);
            var end_path = MakePathTo(end);

            var node_list = Root.FilteredChildren;
            int start_at = node_list.IndexOf(start_path.First());
            int end_at = node_list.IndexOf(end_path.First());

            // order the selection moves
            if (start_at <= end_at)
            {
                AddToSelection(node_list, start_path, end_path, res);
            }
            else
            {
                AddToSelection(node_list, end_path, start_path, res);
            }

            return res;
        }

        /// <summary>
        /// Shared top items descend into that group with both paths shortened. Otherwise the range
        /// is collected in order: start item, trailing siblings at each start level, top-level
        /// items strictly between, leading siblings at each end level, end item. Example: tops
        /// [A,B,C], start [A,a2], end [C,c1], A holding [a1,a2,a3] gives a2, a3, B, c1.
        /// </summary>
        private void AddToSelection(System.Collections.Generic.IEnumerable<SavedItemRep<ImplVM>> node_list, System.Collections.Generic.IEnumerable<SavedItemRep<ImplVM>> start_path, System.Collections.Generic.IEnumerable<SavedItemRep<ImplVM>> end_path, System.Collections.Generic.IList<SavedItemRep<ImplVM>> res)
        {
            var start = start_path.FirstOrDefault();
            var end = end_path.FirstOrDefault();

            // easy case: top equal.  Descend into next layer with prefix of start and end absent these top items
            if (start == end)
            {
                var isr = start;
                if ((isr != null) && isr.IsGroup)
                {
                    var isr_vm = isr as SavedItemNodeVM<ImplVM>;
                    var new_list = isr_vm.FilteredChildren;
                    var new_start_path = start_path.Skip(1);
                    var new_end_path = end_path.Skip(1);

                    // A path that ends at this group leaves -1, which sorts it first; equal
                    // indexes mean both paths continue to the same child, so the order of the
                    // arguments does not matter there.
                    int new_start = -1;
                    if (new_start_path.Any())
                    {
                        var tmp_item = new_start_path.First();
                        new_start = new_list.IndexOf(tmp_item);
                    }

                    int new_end = -1;
                    if (new_end_path.Any())
                    {
                        var tmp_item = new_end_path.First();
                        new_end = new_list.IndexOf(tmp_item);
                    }

                    // descend the top item only
                    if (new_start < new_end)
                    {
                        AddToSelection(new_list, new_start_path, new_end_path, res);
                    }
                    else
                    {
                        AddToSelection(new_list, new_end_path, new_start_path, res);
                    }
                }

                return;
            }

            // add the start node
            var start_item = start_path.LastOrDefault();
            if (start_item != null)
            {
                res.Add(start_item);
            }

            // do the local tail of the starting set
            AddToSelectionDeepAfter(start_path.Skip(1), res);

            // do the core local set
            var start_item_2 = start_path.FirstOrDefault();
            var end_item_2 = end_path.FirstOrDefault();

            // Items strictly between the two top items; a missing start takes from the list's
            // head, and a missing end runs to its tail.
            var core_group = node_list;
            if (start_item_2 != null)
            {
                core_group = core_group.SkipWhile(i => i != start_item_2).Skip(1);
            }
            if (end_item_2 != null)
            {
                core_group = core_group.TakeWhile(i => i != end_item_2);
            }

            foreach (var item in core_group)
            {
                res.Add(item);
            }

            // do the local head of the ending set
            AddToSelectionDeepBefore(end_path.Skip(1), res);

            // add the end node
            var end_item = end_path.LastOrDefault();
            if (end_item != null)
            {
                res.Add(end_item);
            }

            return;
        }

        // Private for model detail building - descend path into head of set and add *all* items
        private void AddToSelectionDeepBefore(System.Collections.Generic.IEnumerable<SavedItemRep<ImplVM>> path, System.Collections.Generic.IList<SavedItemRep<ImplVM>> res)
        {
            if (path.Any() == false)
            {
                return;
            }

            var item = path.First();
            var full_group = item.GetParent().FilteredChildren;
            var items_to_add = full_group.TakeWhile(i => i != item);

            foreach (var d in items_to_add)
            {
                res.Add(d);
            }

            if (path.Any())
            {
                AddToSelectionDeepBefore(path.Skip(1), res);
            }
        }

        // Private for model detail building - descend path into tail of set and add *all* items
        private void AddToSelectionDeepAfter(System.Collections.Generic.IEnumerable<SavedItemRep<ImplVM>> path, System.Collections.Generic.IList<SavedItemRep<ImplVM>> res)
        {
            if (path.Any() == false)
            {
                return;
            }

            AddToSelectionDeepAfter(path.Skip(1), res);
            var item = path.First();
            var full_group = item.GetParent().FilteredChildren;
            var items_to_add = full_group.SkipWhile(i => i != item).Skip(1);

            foreach (var d in items_to_add)
            {
                res.Add(d);
            }
        }

#endregion

#region Focus jump

        /// <summary>
        /// Skips empty groups and expansions made while SuppressExpandReposition is held. The last
        /// child is scrolled into view first; then, at Render priority on the current thread's
        /// dispatcher, the node itself is scrolled into view, so its header ends up visible.
        /// </summary>
        internal void OnExpanded(SavedItemNodeVM<ImplVM> node)
        {
            if (node.FilteredChildren.Any() == false)
            {
                return;
            }

            if ( SuppressExpandReposition.IsLocked )
            {
                return;
            }

            RaiseEnsureVisible(MakePathTo(node.FilteredChildren.Last(), true));
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
            {
                RaiseEnsureVisible(MakePathTo(node, true));
            }), System.Windows.Threading.DispatcherPriority.Render);
        }
        /// <summary>
        /// Covers every group registered in the lookup dictionary, whether visible or filtered out,
        /// by reading the backing field directly.
        /// </summary>
        public void CollapseAll()
        {
            foreach (var c in m_vm_lookup.Values)
            {
                if (c.IsGroup)
                {
                    c.IsExpanded = false;
                }
            }
        }

        #endregion
    }
}

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Gui.Common.VM;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

  /// <summary>
  /// Provides a view model for a tree view of sets, reacting to changes in the set tree.
  /// </summary>
  public abstract class SavedItemTreeVM<DerivedUID, DerivedVM, SavedItemHandlerType,
    SavedItemVMHandlerType> : BaseVM
    where DerivedUID    : SavedItemUID<SavedItemHandlerType>
    where DerivedVM     : SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType,
                            SavedItemVMHandlerType>
    where SavedItemHandlerType : ISavedItemHandler, new()
    where SavedItemVMHandlerType : ISavedItemVMHandler<DerivedUID, DerivedVM>, new()
  {
    /// <summary>
    /// Construct a tree of views of items.
    /// </summary>
    protected SavedItemTreeVM()
        : base("SavedItemTreeVM")
    {
      // Assigning through the setter attaches SelectedItemsChanged to the new collection.
      SelectedSavedItems = new ObservableCollection<DerivedVM>();
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void DisposeManaged()
    {
      // Disposes the VM tree without per-entry removal, then clears the static dictionary, which
      // other trees with the same type arguments also use.
      base.DisposeManaged();

      if (Root != null)
        CleanUpVMsRecursively(Root, manual_remove: false);

      VMLookupDict.Clear();

      Root = null;
    }


    /// <summary>
    /// The root of the view tree, corresponding to the document (level) root.
    /// </summary>
    public DerivedVM Root
    {
      get { return m_root; }
      set
      {
        if (m_root != value)
        {
          m_root = value;

          OnPropertyChanged("Root");                                              //NOXLATE
        }
      }
    }


    /// <summary>
    /// The items that are selected in the tree.
    /// </summary>
    public ObservableCollection<DerivedVM> SelectedSavedItems
    {
      get { return m_selected_sets; }
      // The CollectionChanged handler moves from the old collection to the new one, so only the
      // current collection drives SelectedItemsChanged; assigning null detaches it.
      set
      {
        if (m_selected_sets != value)
        {
          if (m_selected_sets != null)
          {
            m_selected_sets.CollectionChanged -=
              this.SelectedItemsChanged;
          }

          m_selected_sets = value;

          if (m_selected_sets != null)
          {
            m_selected_sets.CollectionChanged +=
              this.SelectedItemsChanged;
          }

          OnPropertyChanged("SelectedSavedItems");                                //NOXLATE
        }
      }
    }


    /// <summary>
    /// Handle changes in the selected items.
    /// </summary>
    protected virtual void SelectedItemsChanged(object sender,
      NotifyCollectionChangedEventArgs e)
    {
    }


    /// <summary>
    /// React to a change in the saved item hierarchy.
    /// </summary>
    protected void OnSavedItemChanged(SavedItemChangedEventArgs e)
    {
      // Parents are looked up with the dictionary indexer, so an unregistered parent throws
      // KeyNotFoundException.
      switch (e.Action)
      {
        case SavedItemChangedAction.Insert:
        {
          var new_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.NewParent)];

          new_parent.Children.Insert(e.NewIndex,
            SavedItemVMHandler.MakeVM(e.NewItem));

          break;
        }

        // Keeps the existing VM and only updates its UID.
        case SavedItemChangedAction.Edit:
        {
          var old_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.OldParent)];
          var changed = old_parent.Children[e.OldIndex];

          changed.EditFromAPI(SavedItemVMHandler.MakeUID(e.NewItem));

          break;
        }

        // The same VM instance is moved; removing first means NewIndex counts positions after the
        // removal.
        case SavedItemChangedAction.Move:
        {
          var old_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.OldParent)];
          var new_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.NewParent)];
          var moved = old_parent.Children[e.OldIndex];

          old_parent.Children.RemoveAt(index: e.OldIndex);
          new_parent.Children.Insert(e.NewIndex, moved);

          break;
        }

        // The subtree is disposed and unregistered before it leaves the children collection.
        case SavedItemChangedAction.Remove:
        {
          var old_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.OldParent)];

          CleanUpVMsRecursively(old_parent.Children[e.OldIndex], manual_remove: true);

          old_parent.Children.RemoveAt(e.OldIndex);

          break;
        }
        
        // Always builds a new VM, even when parent and index are unchanged.
        case SavedItemChangedAction.Replace:
        {
          var old_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.OldParent)];
          var new_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.NewParent)];

          CleanUpVMsRecursively(old_parent.Children[e.OldIndex], manual_remove: true);

          old_parent.Children.RemoveAt(e.OldIndex);
          new_parent.Children.Insert(e.NewIndex, 
            SavedItemVMHandler.MakeVM(e.NewItem));

          break;
        }

        case SavedItemChangedAction.Reset:
        {
          if (Root != null)
            CleanUpVMsRecursively(Root, manual_remove: false);

          VMLookupDict.Clear();

          // MakeRootVM only builds the root; assigning it here raises the Root notification.
          Root = MakeRootVM();

          break;
        }

        default:
        {
          throw new ArgumentException("Unknown enumeration value " +
            "SavedItemChangedAction", "e");                                       //NOXLATE
        }
      }
    }

    /// <summary>
    /// manual_remove drops each entry by UID unconditionally; Dictionary.Remove returns false
    /// instead of throwing for a missing key. Children are disposed before their parent.
    /// </summary>
    private void CleanUpVMsRecursively(DerivedVM start, bool manual_remove)
    {
      if (manual_remove)
      {
        bool success = VMLookupDict.Remove(start.UID);
      }

      foreach (DerivedVM child in start.Children)
        CleanUpVMsRecursively(child, manual_remove);

      start.Dispose();
    }


    /// <summary>
    /// Create the root view, whose children are the root views of the document's
    /// sets.
    /// </summary>
    protected DerivedVM MakeRootVM()
    {
      // RootItem comes from the static SavedItemHandler, and the result has not yet been assigned
      // to Root.
      var result = SavedItemVMHandler.MakeVM(SavedItemHandler.RootItem);

      return result;
    }

    /// <summary>
    /// Get the Saved Item UID to VM map.
    /// </summary>
    protected static Dictionary<DerivedUID, DerivedVM> VMLookupDict
    {
      // Static members belong to each closed generic type, so every tree with the same four type
      // arguments shares this dictionary, and clearing it in one tree clears it for all of them.
      get
      {
        return SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType,
            SavedItemVMHandlerType>.VMLookupDict;
      }
    }


    /// <summary>
    /// Utility function to make an enumerable of the selected Saved Items in
    /// <paramref name="vm_selection"/>.
    /// </summary>
    protected static IEnumerable<SavedItem> GetSavedItems(IList vm_selection)
    {
      // Lazy iterator; each element is cast to DerivedVM, so a foreign object throws
      // InvalidCastException during enumeration, and unresolvable VMs are skipped.
      foreach (DerivedVM vm in vm_selection)
      {
        if (vm.IsResolvable)
          yield return vm.ResolvedSavedItem;
      }
    }

    /// <summary>
    /// Sort the items specified into tree order i.e. so any container is
    /// followed by its children, recursively.
    /// </summary>
    protected static void SortSavedItems(List<SavedItem> original_items)
    {
      original_items.Sort(SavedItemsComparison);
    }

    /// <summary>
    /// Same lexicographic ordering as the first class: the shared prefix decides first, then the
    /// shorter path, which is the ancestor, comes first.
    /// </summary>
    private static int SavedItemsComparison(SavedItem x, SavedItem y)
    {
      var x_indexes = SavedItemHandler.CreateIndexPath(x);
      var y_indexes = SavedItemHandler.CreateIndexPath(y);

      var min_count = Math.Min(x_indexes.Count, y_indexes.Count);

      for (var level = 0; level < min_count; level++)
      {
        var x_index = x_indexes[level];
        var y_index = y_indexes[level];

        if (x_index < y_index)
          return -1; // x is earlier than y
        if (x_index > y_index)
          return 1; // x is later than y
      }

      return x_indexes.Count - y_indexes.Count;
    }

    /// <summary>
    /// Remove the children of any items from the original items, as those children are
    /// effectively included. In other words, v is unique to the result iff no other member u is
    /// a (recursive) ancestor of v.
    /// </summary>
    protected static IList<SavedItem> RemoveIncludedChildren(
      IEnumerable<SavedItem> original_items)
    {
      // Every pair is checked; an item with any listed strict ancestor is dropped, and the
      // survivors keep their input order.
      var invalid_items = new HashSet<SavedItem>();

      foreach (var candidate1 in original_items)
        foreach (var candidate2 in original_items)
        {
          if (IsRelated(candidate1, candidate2))
            invalid_items.Add(candidate1);
        }

      var filtered_items = new List<SavedItem>();

      foreach (var candidate in original_items)
      {
        if (!invalid_items.Contains(candidate))
        { filtered_items.Add(candidate); }
      }

      return filtered_items;
    }


    /// <summary>
    /// Determine if <paramref name="candidate2"/> is a parent of <paramref
    /// name="candidate1"/>, either directly or through a chain of parents.
    /// </summary>
    protected static bool IsRelated(SavedItem candidate1, SavedItem candidate2)
    {
      var parent = candidate1.Parent;

      if (parent == candidate2)
        return true;

      // Recursion ends at an item with no parent, returning false.
      return parent != null && IsRelated(parent, candidate2);
    }


    /// <summary>
    /// Resolved through the static member of SavedItemUID for this handler type, so it is shared
    /// per handler type.
    /// </summary>
    private static ISavedItemHandler SavedItemHandler
    {
      get { return SavedItemUID<SavedItemHandlerType>.SavedItemHandler; }
    }

    private static ISavedItemVMHandler<DerivedUID, DerivedVM> SavedItemVMHandler
    {
      get { return SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.SavedItemVMHandler; }
    }

    /// <summary>
    /// Assigned only through the Root property, so changes raise notifications.
    /// </summary>
    private DerivedVM m_root;
    /// <summary>
    /// Backing field for SelectedSavedItems; the constructor assigns it through the property so
    /// that the change handler is attached.
    /// </summary>
    private ObservableCollection<DerivedVM> m_selected_sets;
  }
}
