using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Utilities;
using System.Linq;
using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Bim360.Views
{
    /// <summary>
    /// Controls the appearance of the TreeView containing BIM360D views and markups.
    /// </summary>
    public class ViewsAndMarkupsVMTree : Gui.Common.VM.BaseVM
    {
        /// <summary>
        /// One instance serves every pane; it is created lazily by GetInstance and is never reset
        /// to null.
        /// </summary>
        private static ViewsAndMarkupsVMTree m_instance;

        private ObservableCollection<ViewTreeItemVM> m_tree =
            new ObservableCollection<ViewTreeItemVM>();

        /// <summary>
        /// Items left past the end of some parent's list during a rebuild. They are removed only
        /// once the root call ends, so an item that moved to a folder handled later is not lost.
        /// </summary>
        private List<ViewTreeItemVM> m_possiblyObsoleteItems =
            new List<ViewTreeItemVM>();

        /// <summary>
        /// Object id to select after the next successful refresh. It is cleared by
        /// ResetCachedRefreshSettings, including after a failed or cancelled refresh.
        /// </summary>
        private string m_select_item_on_refresh = string.Empty;

        /// <summary>
        /// Flat index of every item at every depth. Lookups by object_id go through it rather than
        /// walking the tree.
        /// </summary>
        private List<ViewTreeItemVM> m_all_tree_items =
            new List<ViewTreeItemVM>();

        /// <summary>
        /// Counts requests that arrive while a fetch is in flight. The refresh loop fetches again
        /// until no new request came in, so only the latest tree is built.
        /// </summary>
        private int m_refresh_requests_waiting = 0;
        private bool m_refresh_task_ongoing = false;
        private bool m_cancel_async_refresh = false;

        private bool m_force_update_selection = false;

        private Autodesk.Pelvotor.Api.Viewpoint m_pre_refresh_viewpoint = null;
        private bool m_pre_refresh_sectioning_enabled = false;


        public static ViewsAndMarkupsVMTree GetInstance()
        {
            // There is no locking, so this is meant to be called from the UI thread only.
            if (m_instance == null)
            {
                m_instance = new ViewsAndMarkupsVMTree();
            }
            return m_instance;
        }


        private ViewsAndMarkupsVMTree()
            : base("ViewsAndMarkupsVMTree")
        {
            // The subscription is to a static event and is never removed, because the singleton
            // lives as long as the process.
            ViewVM.ActiveBim360ViewChanged += ActiveBim360ViewChanged;

            // With no document open, hooking the viewpoint and model events is deferred until the
            // first document appears.
            if (Autodesk.Pelvotor.Api.Application.ActiveDocument == null)
            {
                Autodesk.Pelvotor.Api.Application.ActiveDocumentChanged
                    += Application_ActiveDocumentChanged;
            }
            else {
                CompleteInit();
            }
        }

        protected override void DisposeManaged()
        {
            if (m_refreshing_image_uri != null)
            {
                m_refreshing_image_uri = null;
            }

            Autodesk.Pelvotor.Api.Application.ActiveDocumentChanged
                -= Application_ActiveDocumentChanged;
            // This assumes a document is still active at dispose time; CompleteInit may never have
            // run, and removing a handler that was never added does nothing.
            Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentViewpoint.Changed -= CurrentViewpoint_Changed;
            Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentSelection.Changed -= CurrentModelSelection_Changed;
            Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.ModelGeometryMaterialChanged -= Models_ModelGeometryMaterialChanged;
            Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.ModelItemPropertiesChanged -= Models_ModelItemPropertiesChanged;
            base.DisposeManaged();
        }
        private void Application_ActiveDocumentChanged(object sender, EventArgs e)
        {
            if (Autodesk.Pelvotor.Api.Application.ActiveDocument != null)
            {
                // Unhooked before CompleteInit, so the document events are subscribed only once.
                Autodesk.Pelvotor.Api.Application.ActiveDocumentChanged
                    -= Application_ActiveDocumentChanged;
                CompleteInit();
            }
        }

        private void CompleteInit()
        {
            // Without a current viewpoint, none of the four handlers is attached.
            if (Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentViewpoint != null)
            {
                Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentViewpoint.Changed += CurrentViewpoint_Changed;
                Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentSelection.Changed += CurrentModelSelection_Changed;
                Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.ModelGeometryMaterialChanged += Models_ModelGeometryMaterialChanged;
                Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.ModelItemPropertiesChanged += Models_ModelItemPropertiesChanged;
            }
        }

        public ObservableCollection<ViewTreeItemVM> RootItems
        {
            get
            {
                return m_tree;
            }
        }

        /// <summary>
        /// Helper class to handle progress wheel update.
        /// </summary>
        private class RefreshMonitor : IDisposable
        {
            ViewsAndMarkupsVMTree m_tree;

            public RefreshMonitor(ViewsAndMarkupsVMTree tree)
            {
                m_tree = tree;
                // Created by a using block, so IsRefreshing goes back to false on every exit path,
                // including the early returns.
                tree.IsRefreshing = true;
            }

            public void Dispose()
            {
                m_tree.IsRefreshing = false;
            }
        }

        public void RequestRefresh()
        {
            // If no file is loaded, we'll wipe the tree manually.
            if (Bim360StateWatcher.GetInstance().LoadedFile == null)
            {
                // With no file loaded, the tree is wiped synchronously and no fetch is made.
                m_tree.Clear();
                m_all_tree_items.Clear();
                // Ensure any ongoing refresh does not return its results
                if (m_refresh_task_ongoing)
                {
                    // The fetch in flight cannot be stopped. The flag only makes RefreshAsync
                    // throw away its result when it finishes.
                    m_cancel_async_refresh = true;
                }
                if (RefreshComplete != null)
                {
                    RefreshComplete(this, null);
                }
            }
            else {
                if (m_cancel_async_refresh)
                {
                    // A new request with a file loaded takes back any cancel still pending from an
                    // earlier unload.
                    m_cancel_async_refresh = false;
                }
                RefreshAsync();
            }
        }

        public void RequestRefresh(string selectItemId, bool force = false)
        {
            // These settings are consumed by UpdateSelectionPostRefresh and then reset. A later
            // call made before the refresh finishes overwrites them.
            m_select_item_on_refresh = selectItemId;
            m_force_update_selection = force;
            RequestRefresh();
        }

        /// <summary>
        /// Keeps the Bim360 Settings in the Views pane in sync with the main camera.
        /// </summary>
        private void CurrentViewpoint_Changed(object sender, EventArgs e)
        {
            // Any camera change may move the view out of the active shared view, which would then
            // clear it.
            UpdateActiveBim360View();
        }

        /// <summary>
        /// Trampoline to flag the Tree as dirty because the current selection has changed.
        /// </summary>
        private void CurrentModelSelection_Changed(object sender, EventArgs e)
        {
            // Clearing the cached settings stops a pending refresh from reselecting an item and
            // moving the camera after the user has acted.
            SetDirty();
        }

        /// <summary>
        /// Trampoline to flag the Tree as dirty because visibility of something has changed.
        /// </summary>
        private void Models_ModelGeometryMaterialChanged(object sender, EventArgs e)
        {
            SetDirty();
        }

        /// <summary>
        /// Trampoline to flag the Tree as dirty because properties of something have changed.
        /// </summary>
        private void Models_ModelItemPropertiesChanged(object sender, EventArgs e)
        {
            SetDirty();
        }


        /// <summary>
        /// Asynchronously queries the Bim360 backend, building
        /// a view tree item model and updating the UI
        /// </summary>
        private async void RefreshAsync()
        {
            // The camera and the sectioning state are captured on every call, even one that only
            // bumps the counter below. The comparison after the refresh therefore uses the latest
            // request's camera.
            m_pre_refresh_viewpoint = Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveView.CreateViewpointCopy();
            m_pre_refresh_sectioning_enabled = Bim360View.GetClipPlanesEnabled(Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveView.GetClippingPlanes());

            // Any call made while a fetch is running only increments the counter and returns. The
            // running loop picks it up.
            m_refresh_requests_waiting++;
            if (m_refresh_task_ongoing)
            {
                return;
            }

            Autodesk.Bim360.Glue.Entities.model_view_node_pelvotor[] refreshedTree = null;
            using (new RefreshMonitor(this))
            {
                m_refresh_task_ongoing = true;
                // For example, two requests made during one fetch set the counter to 2, which
                // causes exactly one more fetch, not two.
                while (m_refresh_requests_waiting >= 1)
                {
                    m_refresh_requests_waiting = 0;
                    refreshedTree =
                        await Bridge.TryGetBim360ViewTree(Autodesk.Pelvotor.Api.Application.ActiveDocument);
                }
                // Cleared before the cancel and null checks, so every exit path lets a later
                // request start a new loop.
                m_refresh_task_ongoing = false;

                // if we were requested to cancel this refresh,
                // then don't update the shared view tree.
                if (m_cancel_async_refresh)
                {
                    // A cancelled result is discarded without touching the tree, and
                    // RefreshComplete is not raised.
                    m_cancel_async_refresh = false;
                    ResetCachedRefreshSettings();
                    return;
                }

                // A null tree means the fetch failed. The existing tree is kept and the user is
                // asked to retry.
                if (refreshedTree == null)
                {
                    Gui.NWMessageBox.Show(Bim360ViewsPane.GetLocalisedString("Bim360Views_Error_DownloadTree", "An error has occurred whilst refreshing the tree. Please retry by pushing the Refresh button."));
                    ResetCachedRefreshSettings();
                    return;
                }

                using (new WaitCursor())
                {
                    BuildVMTree(refreshedTree, null);
                    // Must run after BuildVMTree, because the item to select may only exist in the
                    // new tree.
                    UpdateSelectionPostRefresh();
                    // Reset last, because UpdateSelectionPostRefresh reads the cached camera and
                    // the pending id.
                    ResetCachedRefreshSettings();
                }

                if (RefreshComplete != null)
                {
                    RefreshComplete(this, null);
                }
            }
        }

        /// <summary>
        /// Checks to see if the previous selection matches the current viewpoint.
        /// This accounts for changes in BIM360 view settings that don't require
        /// a change in the camera viewpoint		
        ///
        /// (The initial steps of the refresh capture the current viewpoint into
        /// a member var. Once the refresh is complete control comes back here.
        /// This allows us to examine the prior viewpoint to see whether the
        /// ensuing change in selected item is due to the refresh or the user's
        /// actions in the 3D view. If the viewpoint has changed we will assume that
        /// the user's actions are the cause and not clobber their viewpoint.)
        /// </summary>
        private void UpdateSelectionPostRefresh()
        {
            // An empty id means no selection was requested, or the request was cleared by
            // SetDirty.
            if (string.IsNullOrEmpty(m_select_item_on_refresh))
            {
                return;
            }

            var newSelectedItem =
                FindItem(x => x.Data.object_id == m_select_item_on_refresh).FirstOrDefault();
            if (newSelectedItem == null)
            {
                return;
            }

            // If the refresh is predicted to change the selection, execute the following.
            // We need to check whether both the viewpoint and sectioning options are
            // unchanged since the last refresh
            // * Without this, the camera would reset when the user selects a new item in the tree
            // * With it, the view will only reset when the sectioning status or viewpoint has changed
            // ** going all at once; as in switching views in the tree
            //      or changing the current shared view settings in INCP

            // Forcefully causes the selection to be updated,
            // even if the view seems to already match.
            if (m_force_update_selection)
            {
                // Forced selection skips the camera and sectioning comparison.
                newSelectedItem.IsSelected = true;
                return;
            }

            // if any of the folders have been changed,
            // that's too complex to determine the current viewpoint's state.
            // Blindly apply it for folders.
            if (newSelectedItem is ViewFolderVM)
            {
                newSelectedItem.IsSelected = true;
                return;
            }

            // If the Basic View Settings have changed
            // then reset the selection
            if (!CameraMatchesCurrentVP(m_pre_refresh_viewpoint))
            {
                // A null captured viewpoint is possible after SetDirty; it will throw inside
                // CameraMatchesCurrentVP.
                return;
            }

            // If the sectioning is enabled or disabled
            // when it was not previously then
            // return. We'll play it safe and not reset the 
            // current view mode for the user.
            if (Bim360View.GetClipPlanesEnabled(Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveView.GetClippingPlanes()) != m_pre_refresh_sectioning_enabled)
            {
                return;
            }

            // Otherwise we assume the selection change is predicted to reset
            // the view. This is expected and should be done to match
            // the current selection. Apply the selection.
            newSelectedItem.IsSelected = true;
        }


        /// <summary>
        /// Handle dirty flag from elsewhere.
        /// </summary>
        internal void SetDirty()
        {
            ResetCachedRefreshSettings();
        }

        /// <summary>
        /// Reset these back to defaults to keep us as order independent as we can.
        /// </summary>
        private void ResetCachedRefreshSettings()
        {
            m_pre_refresh_viewpoint = null;
            m_pre_refresh_sectioning_enabled = false;
            m_select_item_on_refresh = string.Empty;
            m_force_update_selection = false;
        }

        /// <summary>
        /// Given a glue view node object, recreate the same view node tree in the view model tree.
        /// </summary>
        /// <param name="childEntities">The items at hand to process.</param>
        /// <param name="parentFolder">The folder to put the created items in. These items will contain more recursively created views.</param>
        private void BuildVMTree(Autodesk.Bim360.Glue.Entities.model_view_node_pelvotor[] childEntities, ViewFolderVM parentFolder)
        {
            // This function will handle null childEntities to just clear the root node of the tree
            if (childEntities == null)
            {
                // When a folder's contents are null, its existing children are dropped from the
                // index as well as from the UI.
                if (parentFolder != null)
                {
                    foreach (var child in parentFolder.Children)
                    {
                        m_all_tree_items.Remove(child);
                    }
                    parentFolder.Children.Clear();
                    parentFolder.IsExpanded = false;
                }
                else
                {
                    m_tree.Clear();
                    m_all_tree_items.Clear();
                }
                return;
            }

            ObservableCollection<ViewTreeItemVM> addToParent = null;
            if (parentFolder == null)
            {
                addToParent = m_tree;
            }
            else {
                addToParent = parentFolder.Children;
            }

            // Manually keep track of the indicies while processing
            int manualModelIndex = 0;
            // manualModelIndex is the target position. Each incoming node is placed at that index,
            // so the list ends up in server order, with leftovers after it.
            foreach (var child in childEntities)
            {
                ViewTreeItemVM vm = null;

                // Find to see if it needs updating
                ViewTreeItemVM existing = m_all_tree_items.Where(x => x.Data.object_id == child.object_id).FirstOrDefault();
                if (existing != null)
                {
                    vm = existing;
                    existing.Update(child);
                    // Re-arrange items already in this list.
                    int prechange = addToParent.IndexOf(existing);
                    // Not in this parent: the item is detached from its old container and kept off
                    // the obsolete list even if an earlier folder queued it.
                    if (prechange == -1)
                    {
                        m_possiblyObsoleteItems.Remove(existing);
                        if (existing.ParentFolder != null)
                        {
                            existing.ParentFolder.Children.Remove(existing);
                        }
                        else {
                            m_tree.Remove(existing);
                        }
                        addToParent.Insert(manualModelIndex, existing);
                        existing.ParentFolder = parentFolder;
                    }
                    else if (prechange != manualModelIndex)
                    {
                        addToParent.Move(prechange, manualModelIndex);
                    }
                }
                else {
                    // Node types other than FOLDER and VIEW leave vm null, and such nodes are
                    // skipped.
                    switch (child.type)
                    {
                        case "FOLDER":
                            vm = new ViewFolderVM(child, parentFolder);
                            break;
                        case "VIEW":
                            vm = new ViewVM(child, parentFolder);
                            break;

                    }
                    if (vm == null)
                    {
                        continue;
                    }
                    addToParent.Insert(manualModelIndex, vm);
                    m_all_tree_items.Add(vm);
                }

                // Put children into folders recursively
                if (child.type == "FOLDER")
                {
                    // A null vm here means the recursive call clears the root instead of filling a
                    // folder.
                    BuildVMTree(child.folder_contents, vm as ViewFolderVM);
                }

                manualModelIndex++;
            }

            // Any remaining elements no longer revealed in the tree
            // from the most recent refresh
            for (int i = manualModelIndex; i < addToParent.Count; i++)
            {
                // Leftover items are only candidates for removal. An item may still be claimed by
                // a later folder in this same rebuild.
                m_possiblyObsoleteItems.Add(addToParent[i]);
            }

            // At the root, remove the items that were not found anywhere in the refreshed tree.
            if (parentFolder == null)
            {
                // Deselecting first clears CurrentSelectedItem, so the static selection does not
                // keep pointing at a removed item.
                foreach (var child in m_possiblyObsoleteItems)
                {
                    if (child.IsSelected)
                    {
                        child.IsSelected = false;
                    }
                    if (child.ParentFolder != null)
                    {
                        child.ParentFolder.Children.Remove(child);
                    }
                    else {
                        m_tree.Remove(child);
                    }
                    m_all_tree_items.Remove(child);
                }

                m_possiblyObsoleteItems.Clear();
            }
        }

        /// <summary>
        /// The last viewpoint before switching views.
        /// </summary>
        private Autodesk.Pelvotor.Api.Viewpoint LastActiveSharedViewSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Invoked when the active BIM360 view setting is switched. 
        /// </summary>
        private void ActiveBim360ViewChanged(object sender, EventArgs e)
        {
            if (ViewVM.ActiveBim360View != null)
            {
                // The camera is captured right after the shared view is applied, and is used as
                // the reference for "still in this view".
                LastActiveSharedViewSettings = Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveView.CreateViewpointCopy();
            }
            else
            {
                LastActiveSharedViewSettings = null;
            }
        }

        /// <summary>
        /// Ensures consistency between the UI and the camera viewpoint
        /// when editing saved views and adjusting the camera.
        /// </summary>
        private void UpdateActiveBim360View()
        {
            // The user has changed their camera position to await an edit.
            // Don't switch these up yet!
            if (ViewVM.ActiveBim360View == null)
            {
                // With no active shared view there is nothing to clear.
                return;
            }

            // If the camera has moved out of the active view setting scope,
            // then clear the setting. Don't switch to another existing setting,
            // we don't want something to randomly disappear from underneath of them.
            if (!CameraMatchesCurrentVP(LastActiveSharedViewSettings))
            {
                // Only the active view is cleared; another view that matches the camera is not
                // selected instead.
                ViewVM.ActiveBim360View.IsSelected = false;
                ViewVM.ActiveBim360View = null;
            }
        }

        private bool CameraMatchesCurrentVP(Autodesk.Pelvotor.Api.Viewpoint compareView)
        {
            // Only the camera and frustum fields are compared. Changes to sectioning or visibility
            // do not count as moving away from the view.
            var view = Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveView.CreateViewpointCopy();

            // Compare contents of the Basic View Settings with the current
            // Settings
            if (view.Projection != compareView.Projection ||
                view.Position != compareView.Position ||
                view.Rotation != compareView.Rotation ||
                view.AspectRatio != compareView.AspectRatio ||
                view.HeightField != compareView.HeightField ||
                view.NearDistance != compareView.NearDistance ||
                view.FarDistance != compareView.FarDistance ||
                view.UpOffsetFactor != compareView.UpOffsetFactor ||
                view.RightOffsetFactor != compareView.RightOffsetFactor)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Find a tree item, by any means
        /// </summary>
        /// <param name="itemMatches"></param>
        /// <returns></returns>
        internal IEnumerable<ViewTreeItemVM> FindItem(Predicate<ViewTreeItemVM> itemMatches)
        {
            return m_all_tree_items.Where(x => itemMatches(x));
        }

        /// <summary>
        /// Resolves a string so it doesn't conflict with any other names.
        /// </summary>
        internal string MakeUniqueName(string name)
        {
            // The candidate set is every item whose name contains the base as a substring,
            // case-sensitively, so it may hold unrelated names.
            var nameMatches = m_all_tree_items.Where(x => x.Name.Contains(name));

            // Quick-check if nothing exists with this name
            if (nameMatches.FirstOrDefault() == null)
                return name;

            // Quick-check if this exact name already exists
            if (nameMatches.FirstOrDefault(
                x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)
                ) == null)
            {
                // No exact case-insensitive match exists, so the name is already unique.
                return name;
            }

            // pad onto the end to present a similar name
            // very high limit on unique name chars, no need for fancy numbering
            if (name.Length > 56)
            {
                // Names over 56 characters are cut to 55, which leaves room for a suffix such as "
                // (12)".
                name = name.Remove(55);
                nameMatches = m_all_tree_items.Where(x => x.Name.Contains(name));
            }

            var testBase = name + " ({0})";
            // Trying up to the number of matches finds a free suffix. For example, "A" and "A (1)"
            // give a count of 2, and "A (2)" is returned.
            for (int i = 1; i <= nameMatches.Count(); i++)
            {
                var testName = string.Format(testBase, i);
                if (nameMatches.FirstOrDefault(
                    x => string.Equals(x.Name, testName, StringComparison.OrdinalIgnoreCase)
                    ) == null)
                {
                    return testName;
                }
            }

            // An empty string means no free suffix was found within that range.
            return string.Empty;
        }


        private Uri m_refreshing_image_uri = null;
        public event EventHandler RefreshComplete;
        /// <summary>
        /// Gets the refreshing image, creating it if necessary.
        /// </summary>
        public Uri RefreshIndicatorImage
        {
            get
            {
                if (m_refreshing_image_uri == null)
                {
                    m_refreshing_image_uri =
                        new Uri("pack://application:,,,/Pelvotor.Bim360.Feature.Plugin;component/" +
                                            "Resources/Images/BIM360_Refreshing_Throbber.gif");
                }

                return m_refreshing_image_uri;
            }
        }

        private bool m_is_refreshing = false;
        public bool IsRefreshing
        {
            get
            {
                return m_is_refreshing;
            }

            set
            {
                if (m_is_refreshing != value)
                {
                    m_is_refreshing = value;
                    OnPropertyChanged(() => IsRefreshing);
                }
            }
        }
    }
}
