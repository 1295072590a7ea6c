/*
 * Keeps a tree of saved viewpoints, animations, cuts and folders in step with the main document's
 * current saved viewpoint. Selection flows both ways: setting SelectedItem selects the item in the
 * document, and document events (current viewpoint changed, animation key frame) set SelectedItem
 * back while m_in_api_update is held, so the setter does not push it to the document again. Three
 * Lockable guards stop these loops from re-entering. The add, sort, delete and duplicate actions
 * each run inside one document transaction that builds or copies saved items and then commits.
 */
using System;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;
using System.Collections.ObjectModel;
using System.Linq;
using Lockable = Autodesk.Pelvotor.Gui.Utilities.Lockable;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
    public class ViewpointsVM : SavedItemTreeVM<ViewpointItemVM>
    {
        /// <summary>
        /// Raised from the setter only when the selection changed because of a document event,
        /// carrying the new selection, which may be null.
        /// </summary>
        public event EventHandler<SavedItemRep<ViewpointItemVM>> InternalViewpointChanged;
        /// <summary>
        /// Raised when the selection changes while a rename is active.
        /// </summary>
        public event EventHandler EndRename;
        /// <summary>
        /// Held while selection is set from document events, so the setter skips pushing the
        /// selection back into the document.
        /// </summary>
        Lockable m_in_api_update = new Lockable();
        /// <summary>
        /// Held for the whole setter body; nested sets are ignored, and
        /// OnCurrentSavedViewpointsChanged returns early when the setter's own Select call raises
        /// it.
        /// </summary>
        Lockable m_selecting_item = new Lockable();
        /// <summary>
        /// While locked, the setter ignores every change; Save_OnExecute holds it around its
        /// commit.
        /// </summary>
        Lockable m_block_selected_item = new Lockable();

        public Lockable SelectedItemBlock { get { return m_block_selected_item; } }

        public override object SelectedItem
        {
            get { return m_selected_item; }
            set
            {
                // A value that is not a SavedItemRep<ViewpointItemVM> becomes null through the
                // cast, which clears the document's current viewpoint unless editing or a document
                // update is in progress.
                if (value != m_selected_item && !m_selecting_item.IsLocked && !m_block_selected_item.IsLocked)
                {
                    using (m_selecting_item.Lock())
                    {
                        m_selected_item = value as SavedItemRep<ViewpointItemVM>;
                        // The document is updated only for user-driven changes; during editing or
                        // document-driven updates the tree changes alone.
                        if (!m_is_editing && !m_in_api_update.IsLocked)
                        {
                            if (m_selected_item != null) m_selected_item.Impl.Select();
                            else Application.MainDocument.SavedViewpoints.CurrentSavedViewpoint = null;
                        }
                        if (m_in_rename) EndRename?.Invoke(this, null);
                        OnPropertyChanged("SelectedItem");
                        // The event fires after the property notification, so listeners see
                        // SelectedItem already updated.
                        if (m_in_api_update.IsLocked) InternalViewpointChanged?.Invoke(this, m_selected_item);
                    }
                }
            }
        }
        private SavedItemRep<ViewpointItemVM> m_selected_item;

        /// <summary>
        /// ModelIs3DAndCanEdit is derived from this value, so both notifications are raised on each
        /// set, even when the value is unchanged.
        /// </summary>
        public bool ModelIs3D 
        {
            get { return m_model_is_3d; }
            set 
            { 
                m_model_is_3d = value;
                OnPropertyChanged("ModelIs3D");
                OnPropertyChanged("ModelIs3DAndCanEdit");
            }
        }
        bool m_model_is_3d;

        /// <summary>
        /// Fixed at construction from the write security check; it never changes afterwards.
        /// </summary>
        public bool CanEdit { get; }
        public bool ModelIs3DAndCanEdit { get { return ModelIs3D && CanEdit; } }

        public bool IsEditing 
        {
            get { return m_is_editing; }
            set
            {
                // Notifies only on an actual change.
                if (m_is_editing != value)
                {
                    m_is_editing = value;
                    OnPropertyChanged("IsEditing");
                }
            }
        }
        bool m_is_editing;
        /// <summary>
        /// Set by BeginEdit and cleared by EndEdit; it disables Rename_CanExecute and makes
        /// selection changes raise EndRename.
        /// </summary>
        bool m_in_rename;

        /// <summary>
        /// Subscribes to document, sheet and animation events, then calls OnSheetChanged once so
        /// ModelIs3D reflects the current sheet before the root VM is built.
        /// </summary>
        internal ViewpointsVM() : base(true)
        {
            CanEdit = PelvoTor.clr.LcOpSecurity.Check("nwd_write");
            Application.MainDocument.SavedViewpoints.Changed += OnSavedViewpointsChanged;
            Application.MainDocument.SavedViewpoints.CurrentSavedViewpointChanged += OnCurrentSavedViewpointsChanged;
            Application.MainDocument.ActiveSheetChanged += OnSheetChanged;
            OnSheetChanged(null, null);
            Roamer.Interop.Animation.KeyFrameChanged += OnKeyFrame;
            MakeRootVM();
        }

        /// <summary>
        /// The saved item is not used; every item VM starts empty.
        /// </summary>
        protected override ViewpointItemVM MakeItem(SavedItem item)
        {
            return new ViewpointItemVM();
        }

        public override SavedItemUID MakeUID(SavedItem item)
        {
            return new ViewpointUID(item);
        }

        public override Collection<int> CreateIndexPath(SavedItem item)
        {
            return Application.MainDocument.SavedViewpoints.CreateIndexPath(item);
        }

        public override void AddCopy(SavedItem item)
        {
            Application.MainDocument.SavedViewpoints.AddCopy(item);
        }

        public override void InsertCopy(GroupItem parent, int index, SavedItem item)
        {
            Application.MainDocument.SavedViewpoints.InsertCopy(parent, index, item);
        }

        public override GroupItem RootItem { get { return Application.MainDocument.SavedViewpoints.RootItem; } }

        void OnSavedViewpointsChanged(object sender, SavedItemChangedEventArgs e)
        {
            OnSavedItemChanged(e);
        }

        void OnCurrentSavedViewpointsChanged(object sender, EventArgs e)
        {
            // The change came from this class's own setter, which already holds the matching
            // selection.
            if (m_selecting_item.IsLocked) return;
            var current_saved = Application.MainDocument.SavedViewpoints.CurrentSavedViewpoint;
            // Holding this lock makes the SelectedItem setter skip calling Select back into the
            // document.
            using (m_in_api_update.Lock())
            {
                if (current_saved == null)
                {
                    SelectedItem = null;
                    return;
                }

                // If the current viewpoint has no VM in the tree, the selection is left as it was.
                if (TryGetVM(current_saved, out SavedItemRep<ViewpointItemVM> current_vm))
                {
                    SelectedItem = current_vm;
                    RaiseEnsureVisible(current_vm);
                }
            }
        }

        void OnSheetChanged(object sender, EventArgs e)
        {
            // A sheet counts as 3D only when its type is Model; with no active sheet the model is
            // treated as 3D.
            if (Application.MainDocument.ActiveSheet != null)
            {
                ModelIs3D = Application.MainDocument.ActiveSheet.SheetType == SheetType.Model;
            }
            else
            {
                ModelIs3D = true;
            }
        }

        void OnKeyFrame(object sender, AnimationFrameEventArgs e)
        {
            // Nothing happens if the animation has no VM in the tree.
            if (!TryGetVM(e.anim, out SavedItemRep<ViewpointItemVM> anim_vm)) return;
            foreach (var path_vm in MakePathTo(anim_vm, true))
            {
                // If any group on the path to the animation is collapsed, the key frame is not
                // shown or selected, so playback never expands the tree.
                if (path_vm.IsGroup && !(path_vm as SavedItemNodeVM<ViewpointItemVM>).IsExpanded) return;
            }
            // The key frame index picks from the animation's flattened views; for example, index 2
            // selects the third flattened view.
            var item_vm = anim_vm.Impl.FlattenAnimationViews()[e.key_frame_index];
            RaiseEnsureVisible(item_vm);
            // The lock stops the setter from re-selecting the view in the document while it
            // follows the animation.
            using (m_in_api_update.Lock()) SelectedItem = item_vm;
        }

        public void ShowLast(object sender, ExecutedRoutedEventArgs e)
        {
            // Uses the root's filtered children, so the last visible top-level item is shown; it
            // is selected only if it is a group.
            var item_vm = Root.FilteredChildren.LastOrDefault();
            if (item_vm != null)
            {
                RaiseEnsureVisible(item_vm);
                if (item_vm.IsGroup) SelectedItem = item_vm;
            }
        }

        public void Save_OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The insert target is the command parameter, or else the current selection, or else
            // null.
            var item_vm = e.Parameter as SavedItemRep<ViewpointItemVM>;
            using (var t = Application.MainDocument.BeginTransaction(UIStrings.SaveViewpoint))
            {
                SavedItem item = null;
                if (item_vm != null) item = item_vm.ResolvedSavedItem;
                else if (m_selected_item != null) item = m_selected_item.ResolvedSavedItem;
                InsertItem(item, SaveViewpoint, false, true);
                // Blocking selection during commit drops any selection change that the commit's
                // document events would cause.
                using (m_block_selected_item.Lock()) t.Commit();
            }
        }

        public void Save_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled.
            e.CanExecute = true;
            e.Handled = true;
        }

        public void AddAnimation_OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var item_vm = e.Parameter as SavedItemRep<ViewpointItemVM>;
            using (var t = Application.MainDocument.BeginTransaction(UIStrings.AddViewpointAnimation))
            {
                SavedItem item = null;
                if (item_vm != null) item = item_vm.ResolvedSavedItem;
                else if (m_selected_item != null) item = m_selected_item.ResolvedSavedItem;
                InsertItem(item, Animation, false, true);
                t.Commit();
            }
        }

        public void RenameCurrentAnimation_OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The current animation is read from the document state; if it has no VM in the tree,
            // nothing is renamed.
            var state = (PelvoTor.clr.LcOpState)Application.MainDocument.State;
            if (!TryGetVM((SavedItem)state.GetCurrentAnimation(), out var item)) return;
            RaiseRename(item, true);
        }

        public void AddCut_OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var item_vm = e.Parameter as SavedItemRep<ViewpointItemVM>;
            using (var t = Application.MainDocument.BeginTransaction(UIStrings.AddViewpointAnimationCut))
            {
                SavedItem item = null;
                if (item_vm != null) item = item_vm.ResolvedSavedItem;
                else if (m_selected_item != null) item = m_selected_item.ResolvedSavedItem;
                InsertItem(item, AnimCut, false, true);
                t.Commit();
            }
        }

        /// <summary>
        /// Builds the new folder through MakeNewFolder, relative to the parameter or the current
        /// selection, as the other add commands do.
        /// </summary>
        public void NewFolder_OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var item_vm = e.Parameter as SavedItemRep<ViewpointItemVM>;
            using (var t = Application.MainDocument.BeginTransaction(UIStrings.NewFolder))
            {
                SavedItem item = null;
                if (item_vm != null) item = item_vm.ResolvedSavedItem;
                else if (m_selected_item != null) item = m_selected_item.ResolvedSavedItem;
                InsertItem(item, MakeNewFolder, false, true);
                t.Commit();
            }
        }

        public void NewFolder_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        public void Sort_OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var item_vm = e.Parameter as SavedItemRep<ViewpointItemVM>;
            using (var t = Application.MainDocument.BeginTransaction(UIStrings.Sort))
            {
                // A group parameter sorts itself, and a leaf sorts its parent; an empty group
                // leaves item null, so nothing is sorted or committed.
                FolderItem item = null;
                if (item_vm != null)
                {
                    SavedItemNodeVM<ViewpointItemVM> parent_node_vm;
                    if (item_vm.IsGroup) parent_node_vm = item_vm as SavedItemNodeVM<ViewpointItemVM>;
                    else parent_node_vm = item_vm.GetParent();
                    if (parent_node_vm != null)
                    {
                        if (parent_node_vm.Children.Any())
                        {
                            item = parent_node_vm.ResolvedSavedItem as FolderItem;
                        }
                    }
                }
                else item = (FolderItem)RootItem;
                if (item != null)
                {
                    // Sorting is done on a copy, which then replaces the original at the same
                    // index in its parent.
                    var item_copy = (FolderItem)item.CreateCopy();
                    item_copy.Children.SortDescendantsAndSelf();
                    if (item.Parent != null)
                    {
                        Application.MainDocument.SavedViewpoints.ReplaceWithCopy(item.Parent, item.Parent.Children.IndexOf(item), item_copy);
                    }
                    else
                    {
                        // The root has no parent to replace it in, so its children are replaced by
                        // the sorted copy's children instead.
                        Application.MainDocument.SavedViewpoints.CopyFrom(item_copy.Children);
                    }
                    t.Commit();
                }
            }
            // Marked handled even when nothing was sorted.
            e.Handled = true;
        }

        /// <summary>
        /// Each factory takes the group in which the new item's display name must be unique; this
        /// one captures the current view from the document.
        /// </summary>
        private SavedItem SaveViewpoint(GroupItem uniqueness)
        {
            var view = Roamer.Interop.Viewpoints.CreateView(Application.MainDocument);
            view.DisplayName = UIStrings.DefaultViewName;
            view.MakeDisplayNameUnique(uniqueness);
            return view;
        }

        private SavedItem Animation(GroupItem uniqueness)
        {
            var anim = new SavedViewpointAnimation();
            anim.DisplayName = UIStrings.DefaultAnimationName;
            anim.MakeDisplayNameUnique(uniqueness);
            return anim;
        }

        private SavedItem AnimCut(GroupItem uniqueness)
        {
            var cut = new SavedViewpointAnimationCut();
            cut.DisplayName = UIStrings.DefaultCutName;
            cut.MakeDisplayNameUnique(uniqueness);
            return cut;
        }

        /// <summary>
        /// Same factory shape as the others, so it can be passed to InsertItem.
        /// </summary>
        static FolderItem MakeNewFolder(GroupItem uniqueness)
        {
            return MakeNewFolder(uniqueness, UIStrings.NewFolder);
        }

        public void Update_OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var item = e.Parameter as SavedItemRep<ViewpointItemVM>;
            // Only the item passed as the parameter is updated; with no parameter nothing happens.
            if (item != null) item.Impl.Update();
        }

        public void Update_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var item = e.Parameter as SavedItemRep<ViewpointItemVM>;
            // Enabled only for saved viewpoints, not for folders or animations.
            e.CanExecute = item != null && item.ResolvedSavedItem is SavedViewpoint;
            e.Handled = true;
        }

        public void Rename_OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var item = e.Parameter as SavedItemRep<ViewpointItemVM>;
            if (item != null) RaiseRename(item, false);
        }

        public void Rename_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disabled while a rename is already in progress.
            e.CanExecute = !m_in_rename;
            e.Handled = true;
        }

        public void RenameCurrent_OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Renames the current selection.
            RaiseRename(m_selected_item, true);
        }

        public void RenameCurrent_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SelectedItem != null;
            e.Handled = true;
        }

        public void PlayAnim_OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var anim = e.Parameter as SavedItemRep<ViewpointItemVM>;
            var item = anim.ResolvedSavedItem;
            // The animation is selected in the document first, so the play command runs on it.
            anim.Impl.Select();
            // Playback runs only if the play command is found and is a ToggleCommand.
            if (Gui.Command.CommandManager.FindCommand("RoamerGUI_OM_ANIM_PLAY") is ToggleCommand command)
                command.Execute(null, LcUCIPExecutionContext.eGUI);
        }

        public void PlayAnim_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var item = e.Parameter as SavedItemRep<ViewpointItemVM>;
            // Enabled only for animation items.
            e.CanExecute = item != null && item.Impl.IsAnimation;
            e.Handled = true;
        }
        public void Delete(IEnumerable<SavedItemRep<ViewpointItemVM>> vm_items)
        {
            using (var t = Application.MainDocument.BeginTransaction(UIStrings.Delete))
            {
                // The selection is reduced by RemoveIncludedChildren before anything is removed.
                var saved_items = RemoveIncludedChildren(GetSavedItems(vm_items));
                // Walks from the current viewpoint up through its ancestors; if any of them is
                // being deleted, the current viewpoint is cleared first, for example when a view
                // inside a deleted folder is current.
                for (var current_saved = Application.MainDocument.SavedViewpoints.CurrentSavedViewpoint; current_saved != null; current_saved = current_saved.Parent)
                {
                    if (saved_items.Contains(current_saved))
                    {
                        Application.MainDocument.SavedViewpoints.CurrentSavedViewpoint = null;
                        break;
                    }
                }
                foreach (var item in saved_items)
                {
                    Application.MainDocument.SavedViewpoints.Remove(item.Parent, item);
                }
                t.Commit();
            }
        }

        /// <summary>
        /// Each copy gets a display name unique within the original's parent and is inserted at the
        /// original's index in that parent.
        /// </summary>
        public void Duplicate(IEnumerable<SavedItemRep<ViewpointItemVM>> vm_items)
        {
            using (var t = Application.MainDocument.BeginTransaction(UIStrings.AddCopy))
            {
                // Filtered by RemoveIncludedChildren in the same way as Delete.
                var saved_items = RemoveIncludedChildren(GetSavedItems(vm_items));
                foreach (var item in saved_items)
                {
                    var copy = item.CreateUniqueCopy();
                    copy.MakeDisplayNameUnique(item.Parent);
                    Application.MainDocument.SavedViewpoints.InsertCopy(item.Parent, item.Parent.Children.IndexOf(item), copy);
                }
                t.Commit();
            }
        }

        /// <summary>
        /// Both are called from outside this class to mark the start and end of a rename.
        /// </summary>
        public void BeginEdit() { m_in_rename = true; }
        public void EndEdit() { m_in_rename = false; }
    }
}
