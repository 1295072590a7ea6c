using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Autodesk.Pelvotor.Clash
{
    /// <summary>
    /// Base view model that mirrors a clash SavedItem and its child issues, keeping Children in
    /// step with the document.
    /// </summary>
    public abstract class ClashHierarchyVM : BaseVM
    {
        #region Constructors

        public ClashHierarchyVM(ClashTestVM owner, IClashService service, IUIService uiService, IEventAggregator aggregator) : base("ClashHierarchyVM")
        {
            // A null owner means this instance is itself the test, so it becomes its own owning
            // test.
            OwningTest = owner ?? this as ClashTestVM;
            Service = service;
            UIService = uiService;
            Aggregator = aggregator;
            Children = new ClashObservableCollection<ClashIssueVM>(UIService, OwningTest);
            // Hooked after Children is created, so edits made in the UI are written back to the
            // document.
            Children.CollectionChanged += UpdateChild;
        }

        #endregion

        #region Properties

        public ClashTestVM OwningTest { get; private set; }
        public IClashService Service { get; private set; }
        public IUIService UIService { get; private set; }
        protected IEventAggregator Aggregator { get; private set; }
        protected bool PropertiesLoaded { get; private set; }
        protected bool IsLoadingProps { get; private set; }
        protected bool IsLazyLoading { get; private set; }

        protected void LoadProperties()
        {
            // Loads only once per item and guards against re-entry while UpdateProperties is
            // running.
            if (ApiGuid != Guid.Empty && !PropertiesLoaded && !IsLoadingProps)
            {
                SavedItem item = ApiItem;
                if (item != null)
                {
                    IsLoadingProps = true;

                    UpdateProperties(item);
                    // Set before the flag is cleared, so a nested call during UpdateProperties
                    // cannot start a second load.
                    PropertiesLoaded = true;

                    IsLoadingProps = false;
                }
            }
        }

        /// <summary>
        /// Since reading xml data is expensive, we should try to limit the cost of
        /// loading the data up unless if it is necessary (e.g. when it is visible
        /// to the UI).
        /// LoadProperties is triggered by scrolling down the tree view, but we
        /// should not attempt to load properties while that is happening, because
        /// it will cause the app to hang if the user scrolls the tree really fast.
        ///
        /// I.e. we should never call LazyLoadProperties from anywhere other than
        /// the UI! That's the whole point of it!
        ///
        /// Okay, maybe there are some exceptions (when the UI is showing the
        /// corresponding trees), but be careful with this, or you might cause
        /// the app to hang!
        /// </summary>
        protected void LazyLoadProperties()
        {
            // If we are preparing the data to load (inside UpdateItem)
            // then we definitely want to continue loading
            // Otherwise, we should only load during ApplyToVM, when the
            // lazy loading update option is set.
            if (IsLoadingProps)
            {
                return;
            }

            IsLazyLoading = true;
            LoadProperties();
            IsLazyLoading = false;
        }

        #endregion

        #region Common update functions

        /// <summary>
        /// Proeprty to indicate whether this instance has been deregistered
        /// from being a part of a hierarchy (i.e. its children should not
        /// be touched).
        /// We should only deregister when this instance is removed from
        /// a Children collection (through exceptional/irreversible operations
        /// like deleting/removing issues, or restoring one of them to the NoGroup
        /// state in the case of tests).
        /// Deregistered instances cannot use UpdateItem any more; i.e. if we want
        /// to undo/redo changes, we need to create new instances of the ViewModels
        /// (see ClashTestVM::RestoreSnapshot() for an example).
        /// </summary>
        public bool IsDeregistered { get; private set; }

        /// <summary>
        /// Property to indicate whether this SavedItem contains any children that
        /// need updating.
        /// This property indicates the cached CC state, which may be outdated.
        /// </summary>
        public bool IsGroup { get; private set; }

        /// <summary>
        /// Update the associated properties of this instance with a different
        /// SavedItem instance of the same underlying object.
        /// </summary>
        /// <param name="item">The SavedItem object that refers to the same underlying object.</param>
        /// <param name="refreshChildren">True if we also need to update children.</param>
        public void UpdateItem(SavedItem item, bool treeModified)
        {
            if (IsDeregistered)
            {
                throw new InvalidOperationException("Deregistered item being reused.");
            }

            // It's possible for e.g. TestsSummaryUpdate to be called (because the selection
            // changed), in which case we may try to update Model hierarchies after the
            // SavedItems have been disposed (although theoretically those items still
            // exist, it's probably in an intermediate disposing state, so calling
            // _selection_results_vm.UpdateItem() will fail).
            SetGuid(item.Guid);
            // Properties that were loaded for the old item are reloaded for the new one; unloaded
            // ones stay lazy.
            if (PropertiesLoaded)
            {
                PropertiesLoaded = false;
                LoadProperties();
            }

            GroupItem groupItem = item as GroupItem;

            if (treeModified)
            {
                if (groupItem != null)
                {
                    UpdateChildren(groupItem, false);
                    IsGroup = true;
                }
                else
                {
                    // A non-group item has no children, so any child view models are released.
                    ClearAndDeregisterChildren();
                    IsGroup = false;
                }
            }
        }

        /// <summary>
        /// Clear all the cached properties, and
        /// recursively deregister all child nodes.
        /// </summary>
        public virtual void Deregister()
        {
            // Flagged first so that ApiItem returns null while the children are being torn down.
            IsDeregistered = true;
            ClearAndDeregisterChildren();
            PropertiesLoaded = false;
            // Clearing the guid removes this instance from the test registry before Service is
            // dropped; SetGuid needs Service.
            SetGuid(System.Guid.Empty);
            Service = null;
            Aggregator = null;
        }

        #endregion

        #region API item

        /// <summary>
        /// Nearly every child of an item in the DataTemplate tree will have Delegate="{StaticResource MyProxyResource}"
        /// (aka the ClashServiceProxy), which allows the converter to get the SavedItem associated with the guid.
        /// We may not be able to get the SavedItem in some cases (e.g. if we are restoring to a snapshot, etc.).
        /// </summary>
        public SavedItem ApiItem
        {
            get
            {
                if (IsDeregistered) { return null; }
                return Service.ResolveGuid(ApiGuid);
            }
        }

        protected void SetGuid(Guid guid)
        {
            if (guid != ApiGuid)
            {
                // Unregistering the old guid before registering the new one keeps one registry
                // entry per instance.
                if (ApiGuid != Guid.Empty && Service.Tests != null)
                {
                    Service.Tests.DeregisterVm(this, ApiGuid);
                }

                ApiGuid = guid;
                if (guid != Guid.Empty && Service.Tests != null)
                {
                    Service.Tests.RegisterVM(this, guid);
                }
            }
        }

        internal Guid ApiGuid { get; private set; }

        #endregion

        #region Common child management function

        /// <summary>
        /// Called when the user rearranges the order of all the issues
        /// (i.e. in the same root/node folder) for this particular test.
        /// </summary>
        public void UpdateChild(System.Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Locked while document changes are being mirrored into Children; only user-made
            // changes are written back here.
            if (!m_editting_children.IsLocked)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    string transaction_name = ClashDockPane.GetLocalisedString("dragged_issues_transaction");

                    // If _editting_children is not locked, we are allowed to change the Document.
                    // We need this change to be undoable.
                    using (Service.Tests.SuppressPropagateUpdate.Lock())
                    {
                        using (Transaction tr = Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
                        {
                            List<ClashHierarchyVM> item_list = e.NewItems.Cast<ClashHierarchyVM>().ToList();

                            // Now for each of the items, mirror the change on the real test.
                            // We have to do things backwards, because moving the first item
                            // might cause the second item to having to move up one to be
                            // in the correct position.
                            for (int ii = item_list.Count - 1; ii >= 0; ii--)
                            {
                                SavedItem child = item_list[ii].ApiItem;
                                GroupItem current_parent = child.Parent;

                                // work out what the position will be *after* the item has been moved, so i can insert in new positionn
                                int current_pos = current_parent.Children.IndexOf(child);
                                int new_pos = e.NewStartingIndex;
                                // Moving down inside the same parent shifts later items up by one,
                                // e.g. moving from 1 to 4 inserts at 3.
                                if (current_pos < new_pos && current_parent == ApiItem) { new_pos--; }

                                Service.TestsMove(current_parent, current_pos, ApiItem as GroupItem, new_pos);
                            }

                            // Committed as one transaction, so a whole drag undoes in a single
                            // step.
                            tr.Commit();
                        }
                    }
                }
            }
        }

        public void UpdateChild(SavedItemChangeEventArgsWritable e)
        {
            // The lock stops these collection changes being pushed back into the document by the
            // event handler.
            using (m_editting_children.Lock())
            {
                SavedItemChangedAction actionTaken = e.Action;
                switch (actionTaken)
                {
                    #region Insert
                    case SavedItemChangedAction.Added:
                        ClashIssueVM new_issue_vm = CreateChildVM(e.NewItem);
                        Children.Insert(e.NewIndex, new_issue_vm);
                        break;

                    #endregion

                    #region Replace
                    case SavedItemChangedAction.ItemPropertyChanged:
                        Children[e.NewIndex].UpdateItem(e.NewItem, false);
                        break;

                    case SavedItemChangedAction.ItemAndContentsChanged:
                        Children[e.NewIndex].UpdateItem(e.NewItem, true);
                        break;

                    #endregion

                    #region Move
                    case SavedItemChangedAction.Moved:
                        Children.Move(e.OldIndex, e.NewIndex);
                        break;

                    #endregion

                    #region Remove
                    case SavedItemChangedAction.Removed:
                        ClashIssueVM old_issue_vm = Children[e.OldIndex];
                        // This will properly cause UpdateChild to be executed again
                        Children.RemoveAt(e.OldIndex);
                        // Deregistered after removal, so the handler never sees a cleared instance
                        // still in Children.
                        old_issue_vm.Deregister();
                        break;

                        #endregion
                }
            }

            // Refreshes this node's own state without rebuilding its children.
            UpdateItem(ApiItem, false);
        }

        /// <summary>
        /// Need to be able to support pretty drastic changes to
        /// the children, including removals, additions and modifications.
        /// The main issue is garbage collection - removed items need
        /// to be dregistered, so that new instances can take over the
        /// same controls (most notably dock panes).
        ///
        /// The completeRebuild parameter will blow away all children
        /// and try to rebuild the ClashObservableCollection from scratch
        /// (probably called after undo/redo operations). Otherwise, it
        /// will attempt to efficiently use the existing instances implanted
        /// in the ClashObservableCollection so that the UI controls don't
        /// have to be repainted.
        /// The completeRebuild parameter will result in the minimum amount
        /// of work getting done during this function, and all the upkeep
        /// will be done by the ClashObservableCollection and the resulting
        /// CollectionChangedEvents being handled.
        /// By default, it's false.
        /// </summary>
        public void UpdateChildren(GroupItem group, bool completeRebuild)
        {
            if (completeRebuild)
            {
                Children.CollectionChanged -= UpdateChild;

                // Selection is cleared before the old children are deregistered, so nothing keeps
                // a reference to them.
                Aggregator.GetEvent<ForceDeselectionEvent>().Publish(Children);
                ClearAndDeregisterChildren();
                Children = null;

                ClashObservableCollection<ClashIssueVM> new_collection =
                    new ClashObservableCollection<ClashIssueVM>(UIService, OwningTest);
                new_collection.AddRange(group.Children.Select(x => CreateChildVM(x)));
                Children = new_collection;

                if (Children.Count > 0)
                {
                    int lastChildIndex = Children.Count - 1;
                    ClashIssueVM lastChild = Children[lastChildIndex];
                    // Removing and re-adding the last child raises collection-changed events on
                    // the new collection.
                    Children.RemoveAt(lastChildIndex);
                    Children.Add(lastChild);
                }

                // Reattached only after the rebuild, so the bulk add is not written back as a user
                // drag.
                Children.CollectionChanged += UpdateChild;
            }
            else
            {
                using (m_editting_children.Lock())
                {
                    HashSet<ClashIssueVM> removedTmpItems = new HashSet<ClashIssueVM>();

                    for (int i = 0; i < group.Children.Count; i++)
                    {
                        SavedItem item = group.Children[i];

                        ClashIssueVM oldVM = Service.Tests.FindVmFromSavedItem(item) as ClashIssueVM;
                        bool needsToBeRegistered = false;

                        if (oldVM == null)
                        {
                            oldVM = CreateChildVM(item);
                            needsToBeRegistered = true;
                        }
                        else
                        {
                            oldVM.UpdateItem(item, true);
                        }

                        // A view model that is placed again is not deregistered later, even if an
                        // earlier slot displaced it.
                        removedTmpItems.Remove(oldVM);
                        if (i >= Children.Count)
                        {
                            Children.Add(oldVM);
                        }
                        else
                        {
                            ClashIssueVM existingChild = Children[i];
                            if (existingChild != oldVM)
                            {
                                removedTmpItems.Add(existingChild);
                                Children.RemoveAt(i);
                                Children.Insert(i, oldVM);
                                if (!needsToBeRegistered)
                                {
                                    // A reused view model may still sit at a later slot; that copy
                                    // is removed so it appears only once.
                                    RemovePossibleDuplicateChild(i + 1, oldVM);
                                }
                            }
                        }
                    }

                    // After the loop the first group.Children.Count slots match the document; any
                    // extra slots are stale.
                    int diffCount = Children.Count - group.Children.Count;

                    if (diffCount > 0 || removedTmpItems.Count > 0)
                    {
                        IEnumerable<ClashIssueVM> fullCheck =
                            Children.Skip(Children.Count - diffCount).Concat(removedTmpItems);
                        // Stale and displaced items are deselected before they are deregistered.
                        Aggregator.GetEvent<ForceDeselectionEvent>().Publish(fullCheck);
                    }

                    while (Children.Count > group.Children.Count)
                    {
                        int trailingChildIndex = Children.Count - 1;
                        Children[trailingChildIndex].Deregister();
                        Children.RemoveAt(trailingChildIndex);
                    }

                    foreach (ClashIssueVM deregisteredIssueVM in removedTmpItems)
                    {
                        deregisteredIssueVM.Deregister();
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the first later occurrence of the child.
        /// </summary>
        private void RemovePossibleDuplicateChild(int startIndex, ClashIssueVM child)
        {
            for (int i = startIndex; i < Children.Count; i++)
            {
                if (child == Children[i])
                {
                    Children.RemoveAt(i);
                    return;
                }
            }
        }

        internal void ClearAndDeregisterChildren()
        {
            // An empty collection returns early and raises no Clear event.
            if (!Children.Any()) { return; }

            foreach (ClashIssueVM issue in Children) { issue.Deregister(); }
            Children.Clear();
        }

        #endregion

        #region Abstract methods

        protected abstract void UpdateProperties(SavedItem item);

        /// <summary>
        /// Factory method to make a new ClashIssueVM from a SavedItem.
        /// </summary>
        protected abstract ClashIssueVM CreateChildVM(SavedItem item);

        #endregion

        ClashObservableCollection<ClashIssueVM> m_results;

        public ClashObservableCollection<ClashIssueVM> Children
        {
            get
            {
                return m_results;
            }
            private set
            {
                m_results = value;
            }
        }

        /// <summary>
        /// Used to suppress re-ordering when we produce new dropEffects
        /// (e.g. when moving up or down, or adding/removing child issues).
        /// </summary>
        Lockable m_editting_children = new Lockable();

        public override string ToString() { return ApiGuid.ToString(); }
    }
}
