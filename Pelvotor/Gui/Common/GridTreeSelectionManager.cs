/*
 * Keeps the selected nodes of a tree grid control and a bound GridTreeSelectionCollection in step,
 * in both directions. Changes to the bound collection are mirrored into the grid's selected nodes.
 * If the internal grid does not exist yet, those changes are queued and replayed when the tree
 * loads. Changes to the grid's selected nodes are copied back into the bound collection. The
 * shared m_reentry_block flag stops each handler from echoing the other's updates. During a mouse
 * drag or keyboard navigation, one edit scope on the bound collection stays open until release, so
 * each gesture raises one batched event.
 */
namespace Autodesk.Pelvotor.Gui.Common
{
    using Syncfusion.Windows.Controls.Grid;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Collections.Specialized;
    using System.Data;
    using System.Windows.Controls.Primitives;

    public class GridTreeSelectionManager
    {
        readonly Syncfusion.Windows.Controls.Grid.GridTreeControl m_tree;
        /// <summary>
        /// Select and Unselect actions recorded while the internal grid is null; LoadPreLoaded
        /// replays them in arrival order.
        /// </summary>
        readonly List<Tuple<GridTreeNodeActions, object>> m_pre_load_selection = new List<Tuple<GridTreeNodeActions, object>>();
        bool m_keyboard_navigation;
        bool m_selectionActionPendingMouse;
        bool m_selectionActionPendingKey;
        bool m_reentry_block;
        /// <summary>
        /// The edit scope opened by BoundSelectionCollection.PerformEdit while a batch is in
        /// progress; null when no scope is held.
        /// </summary>
        IDisposable m_selection_editing_lock;

        /// <summary>
        /// The Loaded handler replays queued selection changes. The preview key handlers track
        /// arrow-key navigation and the release that ends a keyboard gesture.
        /// </summary>
        public GridTreeSelectionManager(GridTreeControl tree)
        {
            m_tree = tree;
            m_tree.SelectedNodes.CollectionChanged += nodes_CollectionChanged;
            m_tree.Loaded += m_tree_Loaded;
            Keyboard.AddPreviewKeyUpHandler(m_tree, treeGrid_KeyUp);
            Keyboard.AddPreviewKeyDownHandler(m_tree, treeGrid_PreviewKeyDown);
        }

        /// <summary>
        /// Disposes a scope that is still held before opening a new one, so this manager holds at
        /// most one scope at a time.
        /// </summary>
        void BeginSelectionEdit()
        {
            if (m_selection_editing_lock != null)
                m_selection_editing_lock.Dispose();
            m_selection_editing_lock = BoundSelectionCollection.PerformEdit();
        }

        /// <summary>
        /// Closing the scope lets the collection raise its batched event. The grid cells are then
        /// redrawn, but the redraw is skipped while the current cell is in edit mode.
        /// </summary>
        void EndSelectionEdit()
        {
            if (m_selection_editing_lock != null)
            {
                m_selection_editing_lock.Dispose();
                m_selection_editing_lock = null;
                if (m_tree.InternalGrid != null)
                {
                    if (m_tree.InternalGrid.CurrentCell == null || !m_tree.InternalGrid.CurrentCell.IsEditing)
                    {
                        m_tree.InternalGrid.InvalidateCells();
                        m_tree.InternalGrid.InvalidateVisual();
                    }
                }
            }
        }

        /// <summary>
        /// Up and Down mark keyboard navigation, so the selection change that follows is treated as
        /// part of a key gesture in nodes_CollectionChanged.
        /// </summary>
        void treeGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                case Key.Up:
                    m_keyboard_navigation = true;
                    break;
            }
        }

        /// <summary>
        /// Releasing Shift or an arrow key ends a pending key gesture: it resets both flags,
        /// detaches this handler and closes the held edit scope, so the batched change is raised.
        /// </summary>
        void treeGrid_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.LeftShift:
                case Key.RightShift:
                case Key.Up:
                case Key.Down:
                    if (m_selectionActionPendingKey)
                    {
                        m_keyboard_navigation = false;
                        m_selectionActionPendingKey = false;
                        Keyboard.RemovePreviewKeyUpHandler(m_tree, treeGrid_KeyUp);
                        EndSelectionEdit();
                    }
                    break;
            }
        }

        /// <summary>
        /// Ends a pending mouse gesture the same way: it clears the flag, detaches the mouse-up
        /// handler and closes the held edit scope. The method is internal, so other code in the
        /// assembly can also trigger it.
        /// </summary>
        internal void ProcessPendingMouseUpHandling()
        {
            if (m_selectionActionPendingMouse)
            {
                m_selectionActionPendingMouse = false;
                Mouse.RemovePreviewMouseUpHandler(m_tree, PreviewMouseUpHandler);                
                EndSelectionEdit();
            }
        }

        void PreviewMouseUpHandler(object sender, MouseButtonEventArgs e)
        {
            ProcessPendingMouseUpHandling();
        }

        void m_tree_Loaded(object sender, RoutedEventArgs e)
        {
            m_tree.KeyUp += m_tree_KeyUp;
            m_tree.LostFocus += m_tree_LostFocus;
            LoadPreLoaded();
        }

        void m_tree_LostFocus(object sender, RoutedEventArgs e)
        {
            var focused_element = Keyboard.FocusedElement as DependencyObject;
            // Only commit when NOT clicking on something in our tree control.
            if (focused_element != null && focused_element.GetVisualParent<GridTreeControl>() != m_tree && !IsGetVisualParentAComboBox(focused_element))
            {
                // Either previously entered edit mode or commit
                SyncFusionGridTreeHelper.EndEdit(m_tree.InternalGrid.CurrentCell, false);
            }
        }

        /// <summary>
        /// Walks up the visual tree recursively and returns true as soon as an ancestor's type name
        /// ends with HoverListBox. It returns false when child is null or the root is reached.
        /// </summary>
        public static bool IsGetVisualParentAComboBox(DependencyObject child)
        {
            if (child == null) 
                return false;

            //get parent item
            var parent_object = System.Windows.Media.VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parent_object == null) 
                return false;

            //check if the parent matches the type we're looking for
            if (parent_object.GetType().Name.EndsWith("HoverListBox"))
                return true;

            return IsGetVisualParentAComboBox(parent_object);
        }

        /// <summary>
        /// Escape ends editing of the current cell, using the same call as losing focus to an
        /// element outside the tree.
        /// </summary>
        void m_tree_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    SyncFusionGridTreeHelper.EndEdit(m_tree.InternalGrid.CurrentCell, false);
                    break;
            }
        }

        public GridTreeSelectionCollection BoundSelectionCollection { get; private set; }

        /// <summary>
        /// Detaches from the previous collection, then sets the new one before clearing the grid's
        /// selection. The clear runs inside a blocked scope; without the block,
        /// nodes_CollectionChanged would turn the Reset into a Clear of the new collection. After
        /// that, it attaches the change handler and applies the collection's current items.
        /// </summary>
        public void InitializeListeningCollection(GridTreeSelectionCollection listening)
        {
            if (BoundSelectionCollection != null)
                BoundSelectionCollection.CollectionChanged -= listening_CollectionChanged;

            // Set the new configured collection
            BoundSelectionCollection = listening;

            if (listening != null)
            {
                using (BeginBlockSelectionOperation(true))
                {
                    m_tree.SelectedNodes.Clear();
                }

                listening.CollectionChanged += listening_CollectionChanged;

                // Because this was synced during node initialization -
                // if it doesn't immediately attach - defer until data is populated.
                LoadExistingSelection();
            }
            m_tree.ModelLoaded += m_tree_ModelLoaded;
        }

        void m_tree_ModelLoaded(object sender, EventArgs e)
        {
            // GridTreeControl.ModelLoaded -> Firstly ... GridTreeNodes are cleared and then populated.
            m_tree.NodesPopulated += m_tree_NodesPopulated;
        }      

        /// <summary>
        /// Unsubscribes itself, so each ModelLoaded leads to exactly one reapply of the selection
        /// once the nodes exist.
        /// </summary>
        void m_tree_NodesPopulated(object sender, EventArgs e)
        {
            m_tree.NodesPopulated -= m_tree_NodesPopulated;
            LoadExistingSelection();
        }

        /// <summary>
        /// Scans the internal grid's nodes in order and compares the underlying DataRow references,
        /// not the views. Returns null when the grid or the row is null, or when no node matches.
        /// </summary>
        GridTreeNode FindNodeByDataRow(DataRow row)
        {
            if (m_tree.InternalGrid == null)
                return null;

            if (row != null)
            {
                foreach (GridTreeNode n in m_tree.InternalGrid.Nodes)
                {
                    DataRowView dr_item = n.Item as DataRowView;
                    if (dr_item.Row == row)
                        return n;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the chain of parent rows through the relation named by ChildPropertyName, then
        /// reverses it so expansion runs from the root down. For a row under B, where B is under A,
        /// the list [B, A] becomes [A, B], so A is expanded before B is searched for. Items that
        /// are not a DataRowView are ignored.
        /// </summary>
        void ExpandDataRow(object item)
        {
            DataRowView row = item as DataRowView;
            if (row != null)
            {
                DataRow internal_row = row.Row;
                String child_propertyname = m_tree.ChildPropertyName;

                List<DataRow> rows_to_visit = new List<DataRow>();
                DataRow parent_row = internal_row.GetParentRow(child_propertyname);
                while (parent_row != null)
                {
                    rows_to_visit.Add(parent_row);
                    parent_row = parent_row.GetParentRow(child_propertyname);
                }
                rows_to_visit.Reverse();
                foreach (var r in rows_to_visit)
                {
                    GridTreeNode n = FindNodeByDataRow(r);
                    if (n != null)
                    {
                        m_tree.ExpandNode(n);
                    }
                }
            }           
        }

        void SelectItem(object item)
        {
            int model_row_index;
            // An item with no node in the grid is skipped; nothing is selected for it.
            GridTreeNode n = FindNodeForItem(item, out model_row_index);
            if (n != null)
            {
                m_tree.SelectedNodes.SetSelected(n, true);
                
                // Snychronize the internal grid's CurrentRow if this is the only selected row.
                if (m_tree.SelectedNodes.Count == 1)
                {
                    var current_cell = m_tree.InternalGrid.CurrentCell;
                    if (current_cell != null)
                        current_cell.MoveTo(model_row_index, current_cell.ColumnIndex);
                }
            }
        }

        /// <summary>
        /// First looks among the selected nodes for one whose item is the same reference. If none
        /// matches, it finds the node by row index and clears that node's selected state instead.
        /// </summary>
        void UnselectItem(object item)
        {
            GridTreeNode found_node = null;
            foreach (GridTreeNode node in m_tree.SelectedNodes)
            {
                if (item == node.Item)
                {
                    found_node = node;
                    break;
                }
            }
            if (found_node != null)
            {
                if (m_tree.SelectedNodes.Contains(found_node))
                    m_tree.SelectedNodes.Remove(found_node);                
            }
            else
            {
                int model_row_index;
                GridTreeNode n = FindNodeForItem(item, out model_row_index);
                if (n != null)
                {
                    m_tree.SelectedNodes.SetSelected(n, false);
                }
            }
        }

        GridTreeNode FindNodeForItem(object item, out int index)
        {
            // index stays -1 when there is no grid. Otherwise the grid maps the item to a row
            // index, and that index is used to fetch the node.
            index = -1;

            if (m_tree.InternalGrid == null)
                return null;

            index = m_tree.InternalGrid.GetRowIndexFromItem(item);
            return m_tree.InternalGrid.GetNodeAtRowIndex(index);
        }

        /// <summary>
        /// Expands nodes and applies selections in the incoming grid model to this grid.
        /// LoadExistingSelection is deferred by m_tree_NodesPopulated until the root model is set.
        /// </summary>        
        public void LoadExistingSelection()
        {
            if (BoundSelectionCollection == null)
                return;
            // The block with an edit lock keeps the grid's selection events from flowing back into
            // the bound collection. The collection is walked through a ToList copy.
            using (BeginBlockSelectionOperation(true))
            {
                foreach( object item in BoundSelectionCollection.ToList())
                {
                    ExpandDataRow(item);
                    int model_row_index;
                    GridTreeNode n = FindNodeForItem(item, out model_row_index);
                    if (n != null)
                    {
                        m_tree.SelectedNodes.SetSelected(n, true);
                    }
                }
            }
        }

        /// <summary>
        /// Detect changes to the model - mirror those to the grid model.
        /// </summary>
        void listening_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes this manager made itself to the bound collection are ignored here.
            if (m_reentry_block)
                return;

            // Blocks feedback from the grid's selection handler without opening an edit scope,
            // since the change started on the collection's side.
            using (BeginBlockSelectionOperation(false))
            {
                // Before the internal grid exists, changes are queued instead of applied.
                if (m_tree.InternalGrid == null)
                {
                    SaveSelectionChanges(e);
                    return;
                }
                ProcessSelectionChanges(e);
            }
        }

        void ProcessSelectionChanges(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (object row in e.NewItems)
                    {
                        ExpandDataRow(row);
                        SelectItem(row);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object row in e.OldItems)
                    {
                        UnselectItem(row);
                    }
                    break;
                // A Reset of the bound collection clears the grid's whole selection, whatever the
                // previous contents were.
                case NotifyCollectionChangedAction.Reset:
                    m_tree.SelectedNodes.Clear();
                    break;
            }
            m_tree.InternalGrid.InvalidateCells();
            m_tree.InternalGrid.InvalidateVisual();
        }


        // Store changes until after we setup the model
        void SaveSelectionChanges(NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are queued; a Reset that arrives before the grid exists is not
            // recorded.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (object row in e.NewItems)
                    {
                        m_pre_load_selection.Add(Tuple.Create(GridTreeNodeActions.Select, row));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object row in e.OldItems)
                    {
                        m_pre_load_selection.Add(Tuple.Create(GridTreeNodeActions.Unselect, row));
                    }                    
                    break;
            }
        }

        void LoadPreLoaded()
        {
            // Does nothing when the queue is empty or the grid is still missing; in that case the
            // queue is kept for a later call.
            if (!m_pre_load_selection.Any() || m_tree.InternalGrid == null)
                return;

            using (BeginBlockSelectionOperation(true))
            {
                // Replays in order, so a select followed by an unselect of the same item leaves it
                // unselected.
                foreach (var pair in m_pre_load_selection)
                {
                    switch (pair.Item1)
                    {
                        case GridTreeNodeActions.Select:
                            ExpandDataRow(pair.Item2);
                            SelectItem(pair.Item2);
                            break;
                        case GridTreeNodeActions.Unselect:
                            UnselectItem(pair.Item2);
                            break;
                    }
                }
                m_pre_load_selection.Clear();
            }
            m_tree.InternalGrid.InvalidateCells();
            m_tree.InternalGrid.InvalidateVisual();
        }

        /// <summary>
        /// Static, so it is shared by every manager: the first key-driven selection change closes
        /// its gesture at once, and later ones wait for the key release.
        /// </summary>
        private static bool m_first_key_navigate = true;


        void nodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (BoundSelectionCollection == null || m_reentry_block)
                return;

            // A selection change while a mouse button is held opens one edit scope, which stays
            // open until mouse-up, so a drag selection raises one batched event. Only the first
            // change of the gesture opens the scope.
            if (Mouse.LeftButton == MouseButtonState.Pressed || Mouse.RightButton == MouseButtonState.Pressed)
            {
                if (!m_selectionActionPendingMouse)
                {
                    m_selectionActionPendingMouse = true;
                    BeginSelectionEdit();
                    Mouse.AddPreviewMouseUpHandler(m_tree, PreviewMouseUpHandler);
                }
            }
            else if (m_keyboard_navigation || Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                if (!m_selectionActionPendingKey)
                {
                    m_selectionActionPendingKey = true;
                    BeginSelectionEdit();
                    Keyboard.AddPreviewKeyUpHandler(m_tree, treeGrid_KeyUp);
                }
            }
          
            // Saves and sets the flag, so the bound-collection changes made below are not mirrored
            // back by listening_CollectionChanged.
            bool save_reentrybock = m_reentry_block;
            m_reentry_block = true;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (object node in e.NewItems.Cast<GridTreeNode>().Select(x => x.Item))
                    {
                        BoundSelectionCollection.Add(node);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    var moved = BoundSelectionCollection[e.OldStartingIndex];
                    BoundSelectionCollection[e.NewStartingIndex] = moved;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // A new DataRowView object can be generated when expanding or collapsing a node,
                    // so compare the underlying rows rather than the views.
                    foreach (object node in e.OldItems.Cast<GridTreeNode>().Select(x => x.Item))
                    {
                        DataRowView row_view = node as DataRowView;
                        if (row_view != null)
                        {
                            // Only the first entry with the same row is removed. The loop breaks
                            // right after Remove because an enumerator throws once its collection
                            // has changed.
                            foreach (DataRowView dr in BoundSelectionCollection)
                            {
                                if (dr.Row == row_view.Row)
                                {
                                    BoundSelectionCollection.Remove(dr);
                                    break;
                                }
                            }
                        }
                        else
                            BoundSelectionCollection.Remove(node);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    BoundSelectionCollection.Clear();
                    break;
            }
            m_reentry_block = save_reentrybock;
            // When no gesture is pending, an open edit scope is closed now instead of waiting for
            // a mouse-up or key-up.
            if (BoundSelectionCollection != null && !m_reentry_block && !m_selectionActionPendingKey && !m_selectionActionPendingMouse)
                EndSelectionEdit();
            if (m_selectionActionPendingKey && m_first_key_navigate)
            {
                m_keyboard_navigation = false;
                m_selectionActionPendingKey = false;
                Keyboard.RemovePreviewKeyUpHandler(m_tree, treeGrid_KeyUp);
                EndSelectionEdit();
                m_first_key_navigate = false;
            }
        }

        /// <summary>
        /// Saves m_reentry_block, sets it, and restores the saved value on disposal, so nested
        /// blocks unwind back to the outer state. With doEditLock it also opens an edit scope on
        /// the bound collection and closes it at the end.
        /// </summary>
        private class BlockSelectionOperation : IDisposable
        {
            GridTreeSelectionManager gridTreeSelectionManager;
            bool blockValue;
            bool doEditLock;

            public BlockSelectionOperation(GridTreeSelectionManager gridTreeSelectionManager, bool doEditLock)
            {
                this.gridTreeSelectionManager = gridTreeSelectionManager;
                blockValue = gridTreeSelectionManager.m_reentry_block;
                gridTreeSelectionManager.m_reentry_block = true;
                this.doEditLock = doEditLock;
                if (doEditLock)
                    gridTreeSelectionManager.BeginSelectionEdit();
            }

            public void Dispose()
            {
                gridTreeSelectionManager.m_reentry_block = blockValue;
                if (doEditLock)
                    gridTreeSelectionManager.EndSelectionEdit(); // reset allow tree model changes
            }
        }

        internal IDisposable BeginBlockSelectionOperation(bool doEditLock)
        {
            return new BlockSelectionOperation(this, doEditLock);
        }
    }
}
