/*
 * Code-behind for a WPF pane that shows selection sets in a Syncfusion tree view bound to a
 * SelectionSetsPaneVM. It keeps the tree's SelectedItems and the view model's SelectedItems in
 * step in both directions, and a shared Lockable stops a copied change from being echoed back.
 * Right-click handlers implement Ctrl, Shift and plain selection, and a view-model lock is held
 * from a right-button release until the next left-button release. Rename requests from the view
 * model find the node along a path and start an inline edit, with at most one node tracked as
 * being edited. Drag handlers accept moves inside the tree and drops of saved items or materials
 * from outside.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Syncfusion.UI.Xaml.TreeView;
using Syncfusion.UI.Xaml.TreeView.Engine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionSets
{
    /// <summary>
    /// Interaction logic for SelectionSetsPane.xaml
    /// </summary>
    public partial class SelectionSetsPane : UserControl
    {
        /// <summary>
        /// Set by the DataContextChanged handler to the current view model, or null when the
        /// DataContext is something else.
        /// </summary>
        SelectionSetsPaneVM m_vm = null;

        /// <summary>
        /// Items whose node collapsed while unselected; a later tree selection Add that includes
        /// them is undone, and the list is emptied after every Add notification.
        /// </summary>
        List<SavedItemRep<SetsItemVM>> m_block_selection;
        TreeViewNode m_current_edit = null;
        /// <summary>
        /// An item that was not selected when its rename began; EndEdit removes it from the tree
        /// selection and clears this field.
        /// </summary>
        SavedItemRep<SetsItemVM> m_remove_after_edit = null;
        /// <summary>
        /// True while this pane holds the view model's DisableUpdatingCurrentSelection lock, so
        /// acquire and release stay paired however many clicks occur.
        /// </summary>
        bool m_disable_updating_selection = false;

        /// <summary>
        /// Held while a change is copied from one selection collection to the other; both
        /// CollectionChanged handlers return early while it is locked.
        /// </summary>
        readonly Lockable m_doing_collection_copy = new Lockable();

        public SelectionSetsPane()
        {
            InitializeComponent();
            // A fresh collection is assigned so the pane owns it and can subscribe to its changes
            // on the next line.
            u_tree.SelectedItems = new ObservableCollection<object>();
            u_tree.SelectedItems.CollectionChanged += UI_SelectedItems_CollectionChanged;

            u_tree.IsKeyboardFocusWithinChanged += U_tree_IsKeyboardFocusWithinChanged;
            u_tree.MouseRightButtonUp += U_tree_MouseRightButton;
            u_tree.PreviewMouseLeftButtonUp += EnableCurrentSelection;
            u_tree.PreviewMouseRightButtonUp += DisableCurrentSelection;

            m_block_selection = new List<SavedItemRep<SetsItemVM>>();

            // The old view model's events are unhooked before the new one is hooked, so a replaced
            // view model no longer calls into this pane and no handler is attached twice.
            DataContextChanged += (s, e) =>
            {
                if (m_vm != null)
                {
                    m_vm.EnsureVisible -= DoMakeVisible;
                    m_vm.RenameRequested -= DoRename;
                    m_vm.SelectedItems.CollectionChanged -= VM_SelectedItems_CollectionChanged;
                }

                m_vm = DataContext as SelectionSetsPaneVM;

                if (m_vm != null)
                {
                    m_vm.EnsureVisible += DoMakeVisible;
                    m_vm.RenameRequested += DoRename;
                    m_vm.SelectedItems.CollectionChanged += VM_SelectedItems_CollectionChanged;
                }
            };

            // SearchNext runs only when the search filter is non-empty; marking CanExecute handled
            // stops the query from reaching other bindings.
            CommandBindings.Add(new CommandBinding(SearchBox.SearchNext,
                (_s, _e) =>
                {
                    m_vm.SearchNext(true);
                },
                (_s, e) =>
                {
                    e.CanExecute = !string.IsNullOrEmpty(m_vm.SearchFilter);
                    e.Handled = true;
                }));
        }

        /// <summary>
        /// Losing keyboard focus cancels any inline rename, reverting its edits.
        /// </summary>
        private void U_tree_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!u_tree.IsKeyboardFocusWithin)
            {
                CancelEdit(null, null);
            }
        }

        /// <summary>
        /// Releases the lock taken by DisableCurrentSelection; the flag makes repeated left-button
        /// releases harmless.
        /// </summary>
        void EnableCurrentSelection(object sender, MouseButtonEventArgs e)
        {
            if (m_disable_updating_selection)
            {
                m_disable_updating_selection = false;
                m_vm.DisableUpdatingCurrentSelection.ReleaseLock();
            }
        }

        /// <summary>
        /// Takes the lock at most once until EnableCurrentSelection releases it on a left-button
        /// release.
        /// </summary>
        void DisableCurrentSelection(object sender, MouseButtonEventArgs e)
        {
            if (!m_disable_updating_selection)
            {
                m_disable_updating_selection = true;
                m_vm.DisableUpdatingCurrentSelection.AcquireLock();
            }
        }

        /// <summary>
        /// Ctrl is checked first, so Ctrl+Shift toggles; with no modifiers, right-clicking an item
        /// already selected keeps a multi-selection intact. Other combinations, such as Alt alone,
        /// change nothing.
        /// </summary>
        void U_tree_MouseRightButton(object sender, MouseButtonEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (u_tree.GetNodeAt(e.GetPosition(u_tree)) is TreeViewNode clickedNode)
                {
                    var clickedItem = clickedNode.Content as SavedItemRep<SetsItemVM>;
                    if (u_tree.SelectedItems.Contains(clickedItem))
                    {
                        u_tree.SelectedItems.Remove(clickedItem);
                    }
                    else
                    {
                        u_tree.SelectedItems.Add(clickedItem);
                    }
                }
            }
            else if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                if (u_tree.GetNodeAt(e.GetPosition(u_tree)) is TreeViewNode clickedNode)
                {
                    var clickedItem = clickedNode.Content as SavedItemRep<SetsItemVM>;
                    // The view model computes the range between the tree's current item and the
                    // clicked item.
                    var range = m_vm.BuildSelection((SavedItemRep<SetsItemVM>)u_tree.CurrentItem, clickedItem);

                    // Only differences are applied, so items in both sets raise no notifications;
                    // with {A,B} selected and range {B,C,D}, A is removed and C and D added.
                    // ToList takes a snapshot, since the loops change the collection that Except
                    // reads.
                    var to_remove = u_tree.SelectedItems.Except(range).ToList();
                    var to_add = range.Except(u_tree.SelectedItems).ToList();

                    foreach (var x in to_remove)
                    {
                        u_tree.SelectedItems.Remove(x);
                    }

                    foreach (var x in to_add)
                    {
                        u_tree.SelectedItems.Add(x);
                    }
                }
            }
            else if (Keyboard.Modifiers == 0)
            {
                if (u_tree.GetNodeAt(e.GetPosition(u_tree)) is TreeViewNode clickedNode)
                {
                    var clickedItem = clickedNode.Content as SavedItemRep<SetsItemVM>;
                    if (!u_tree.SelectedItems.Contains(clickedItem))
                    {
                        u_tree.SelectedItems.Clear();
                        u_tree.SelectedItems.Add(clickedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Copies view-model selection changes into the tree: Add and Remove copy the listed items,
        /// Reset clears, and any other action rebuilds the tree selection from SelectedSavedItems.
        /// </summary>
        private void VM_SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_doing_collection_copy.IsLocked)
            {
                // we are in the middle of duplicating the collection, this notification is part of the
                // duplication.
                return;
            }

            // Held for the whole copy, so the tree notifications raised by these edits return
            // early in UI_SelectedItems_CollectionChanged instead of writing back to the view
            // model.
            using (m_doing_collection_copy.Lock())
            {
                var items = m_vm.SelectedSavedItems;
                var node_items = u_tree.SelectedItems;
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var i in e.NewItems)
                        {
                            node_items.Add(i);
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (var i in e.OldItems)
                        {
                            node_items.Remove(i);
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        node_items.Clear();
                        break;
                    default:
                        {
                            if (node_items.Any())
                            {
                                node_items.Clear();
                            }
                            foreach (var i in items)
                            {
                                node_items.Add(i);
                            }
                            break;
                        }
                }
            }
        }


        /// <summary>
        /// Copies tree selection changes into the view model; actions other than Add, Remove and
        /// Reset are not copied.
        /// </summary>
        private void UI_SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_doing_collection_copy.IsLocked)
            {
                // we are in the middle of duplicating the collection, this notification is part of the
                // duplication.
                return;
            }

            using (m_doing_collection_copy.Lock())
            {
                var node_items = u_tree.SelectedItems;
                var items = m_vm.SelectedItems;
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        {
                            foreach (var item in e.NewItems)
                            {
                                if (m_block_selection.Contains(item))
                                {
                                    // The removal is queued on the dispatcher rather than done
                                    // inside this notification, so it runs after this handler and
                                    // its lock are released and then passes through the Remove
                                    // case like an ordinary deselect.
                                    Dispatcher.BeginInvoke(new Action(() => { u_tree.SelectedItems.Remove(item); }));
                                }
                                else
                                {
                                    items.Add(item);
                                }
                            }

                            // Cleared after every Add, so a block affects only the first selection
                            // batch that follows the collapse.
                            m_block_selection.Clear();
                            break;
                        }
                    case NotifyCollectionChangedAction.Remove:
                        {
                            foreach (var item in e.OldItems)
                            {
                                items.Remove(item);
                            }
                            break;
                        }
                    case NotifyCollectionChangedAction.Reset:
                        {
                            if (items.Any())
                            {
                                items.Clear();
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Only an unselected node is recorded; a node that was already selected keeps its
        /// selection.
        /// </summary>
        void TreeNode_Collapsing(object sender, NodeExpandingCollapsingEventArgs e)
        {
            var clicked = e.Node.Content as SavedItemRep<SetsItemVM>;
            if (!u_tree.SelectedItems.Contains(clicked))
            {
                m_block_selection.Add(clicked);
            }
        }

        /// <summary>
        /// Each item along the event's path is brought into view in the order the path lists it.
        /// </summary>
        void DoMakeVisible(object sender, SavedItemEnsureVisibleEventArgs<SetsItemVM> e)
        {
            foreach (var i in e.PathToDataToSelect)
            {
                u_tree.BringIntoView(i, true, true, ScrollToPosition.MakeVisible);
            }
        }

        /// <summary>
        /// Searches only the given level, not descendants, comparing content by reference; returns
        /// null when no node matches.
        /// </summary>
        TreeViewNode FindTreeNode(TreeViewNodeCollection nodes, SavedItemRep<SetsItemVM> vm_item)
        {
            foreach (TreeViewNode node in nodes)
            {
                if (node.Content == vm_item)
                {
                    return node;
                }
            }
            return null;
        }

        void CollapseAll(object sender, RoutedEventArgs e)
        {
            m_vm.CollapseAll();
        }

        /// <summary>
        /// Walks the path one level at a time, looking only among the children of the node found at
        /// the previous step; with path [Group, Set], Group is found among the roots and Set among
        /// Group's children. If any step fails, or the path is empty, no edit starts.
        /// </summary>
        void DoRename(object sender, SavedItemRenameEventArgs<SetsItemVM> e)
        {
            if (u_tree.Nodes != null && u_tree.Nodes.Count > 0)
            {
                var nodes = u_tree.Nodes;
                TreeViewNode node = null;
                SavedItemRep<SetsItemVM> last_requested_item = null;
                foreach (var i in e.PathToDataToSelect)
                {
                    last_requested_item = i;
                    node = FindTreeNode(nodes, i);
                    if (node == null)
                    {
                        return;
                    }
                    nodes = node.ChildNodes;
                }

                if (node != null)
                {
                    // Any earlier edit is ended first, so its pending deselect is applied before
                    // this edit notes its own.
                    BeginEdit(node);
                    // A new item starts its rename with nothing selected.
                    if (e.IsNewItem)
                    {
                        u_tree.SelectedItems.Clear();
                    }
                    else if (!u_tree.SelectedItems.Contains(last_requested_item))
                    {
                        m_remove_after_edit = last_requested_item;
                    }
                    // The tree's own edit may or may not raise ItemBeginEdit, so the local state
                    // is set directly above. BeginEdit ignores the node already being edited and
                    // cancels any other edit first, which keeps at most one node in m_current_edit.
                    u_tree.BeginEdit(node);
                }
            }
        }
        /// <summary>
        /// Requesting the node already in edit does nothing; otherwise the previous edit is
        /// cancelled before the new node is recorded.
        /// </summary>
        void BeginEdit(TreeViewNode editNode)
        {
            if (editNode == m_current_edit)
            {
                return;
            }
            CancelEdit(null, null);
            m_current_edit = editNode;
        }

        /// <summary>
        /// Handler for the tree's own begin-edit event, routed through the same bookkeeping as
        /// DoRename.
        /// </summary>
        void BeginEdit(object sender, TreeViewItemBeginEditEventArgs e)
        {
            BeginEdit(e.Node);
        }

        /// <summary>
        /// Clears the edited node and applies the pending deselect; it runs both as an end-edit
        /// handler and at the end of CancelEdit.
        /// </summary>
        void EndEdit(object sender, EventArgs e)
        {
            m_current_edit = null;

            if (m_remove_after_edit != null)
            {
                u_tree.SelectedItems.Remove(m_remove_after_edit);
                m_remove_after_edit = null;
            }
        }

        /// <summary>
        /// Does nothing when no edit is active. Content that supports IEditableObject has its
        /// changes rolled back before the tree leaves edit mode.
        /// </summary>
        void CancelEdit(object sender, EventArgs e)
        {
            if (m_current_edit != null)
            {
                if (m_current_edit.Content is IEditableObject edit)
                {
                    edit.CancelEdit();
                }

                u_tree.EndEdit(m_current_edit);
                EndEdit(null, null);
            }
        }

        void EndEditMode(object sender, EventArgs e)
        {
            // Clears the view model's editing state, leaving the local edit fields to EndEdit.
            m_vm.IsEditing = false;
        }

        /// <summary>
        /// Decides drops of outside data: a saved-item drag is accepted anywhere, including empty
        /// space with a null target, while a material drag needs a target node. A saved-item drag
        /// is checked first, so data matching both tests counts as saved items. A material drag is
        /// recognised by its first format only.
        /// </summary>
        DropPosition CanDrop(TreeViewNode targetNode, IDataObject data)
        {
            var formats = data.GetFormats();
            var saved_items_drag = BuiltinDragDrop.HasCorrectFormat
                                (data) &&
                BuiltinDragDrop.GetType(data) == LcOmWin32DataObjectEnumBuiltIn.eOmWin32DataObjectHTML;
            var materials_drag = formats[0] == LcReMaterialManager.Instance().GetDragFormat();
            if (saved_items_drag)
            {
                return DropPosition.DropHere;
            }
            else if (materials_drag && targetNode != null)
            {
                return DropPosition.DropHere;
            }

            return DropPosition.None;
        }

        private void DoDragOver(object sender, TreeViewItemDragOverEventArgs e)
        {
            // With no dragged nodes, the data came from outside the tree and CanDrop decides.
            if (e.DraggingNodes == null || !e.DraggingNodes.Any())
            {
                e.DropPosition = CanDrop(e.TargetNode, e.Data);
                return;
            }

            // Dragged nodes from another tree are refused.
            if (e.DragSource != u_tree)
            {
                e.DropPosition = DropPosition.None;
                return;
            }

            // Nodes may only be dropped on a SavedItemVM, and dropped as a child only when it is a
            // group; a null target fails the type test. Valid moves keep the position the tree
            // proposed.
            if (e.TargetNode?.Content is not SavedItemVM vm || (!vm.IsGroup && e.DropPosition == DropPosition.DropAsChild))
            {
                e.DropPosition = DropPosition.None;
                return;
            }
        }

        private void Dropping(object sender, TreeViewItemDroppingEventArgs e)
        {
            // Moves inside the tree repeat the DragOver checks; valid moves are left unhandled so
            // the tree carries out the move itself.
            if (e.DraggingNodes != null && e.DraggingNodes.Any())
            {
                if (e.DragSource != u_tree)
                {
                    e.DropPosition = DropPosition.None;
                    e.Handled = true;
                    return;
                }

                if (e.TargetNode?.Content is not SavedItemVM vm || (!vm.IsGroup && e.DropPosition == DropPosition.DropAsChild))
                {
                    e.DropPosition = DropPosition.None;
                    e.Handled = true;
                    return;
                }

                return;
            }

            // Outside drops are marked handled so the tree does not insert the data itself; the
            // view model applies them instead.
            e.Handled = true;

            // Recomputed here because the drop position may differ from the one set during
            // DragOver.
            e.DropPosition = CanDrop(e.TargetNode, e.Data);
            if (e.DropPosition == DropPosition.None)
            {
                return;
            }

            // A drop on empty space leaves vm_item null, which AddSavedSelection receives as is.
            var vm_item = (SavedItemRep<SetsItemVM>)e.TargetNode?.Content;
            var formats = e.Data.GetFormats();
            var saved_items_drag = BuiltinDragDrop.HasCorrectFormat
                                (e.Data) &&
                BuiltinDragDrop.GetType(e.Data) == LcOmWin32DataObjectEnumBuiltIn.eOmWin32DataObjectHTML;
            var materials_drag = formats[0] == LcReMaterialManager.Instance().GetDragFormat();

            if (saved_items_drag)
            {
                m_vm.AddSavedSelection(vm_item, e.DropPosition);
            }
            else if (materials_drag && vm_item != null)
            {
                // The material payload is read under the same first format that identified the
                // drag.
                m_vm.ApplyMaterial(vm_item, e.Data.GetData(formats[0]));
            }
        }
    }
}
