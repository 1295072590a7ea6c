namespace Autodesk.Pelvotor.Gui.Common
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Autodesk.Pelvotor.Gui.Common.View;
    using Syncfusion.Windows.Controls.Cells;
    using Syncfusion.Windows.Controls.Grid;

    #endregion

    /// <summary>
    /// Extension methods for SyncFusion GridTreeControl, providing attached properties and helper methods
    /// for common grid tree operations including selection management, drag and drop, and context menus.
    /// </summary>
    public static class SyncFusionGridTreeHelper
    {
        /// <summary>
        /// Redraws the nodes of the specified GridTreeControl.
        /// </summary>
        /// <param name="tree">The GridTreeControl to refresh nodes for.</param>
        /// <remarks>
        /// This method reloads the grid nodes and invalidates the cells to ensure
        /// the UI is updated with the most recent data.
        /// </remarks>
        public static void RedrawNodes(this GridTreeControl tree)
        {
            // Before the template is applied there is no internal grid, and nothing is redrawn.
            if (tree.InternalGrid == null)
            {
                return;
            }

            // Nodes are reloaded first so that the invalidated cells repaint from the rebuilt node
            // list.
            tree.InternalGrid.ReloadNodes();
            tree.InternalGrid.InvalidateCells();
        }

        /// <summary>
        /// Ends edit mode on the current cell with optional focus retention.
        /// </summary>
        /// <param name="currentCell">The grid current cell to finish editing.</param>
        /// <param name="focus">True to retain focus on the grid; false to remove focus.</param>
        /// <remarks>
        /// If the cell is locked or there is no current cell, this method returns early.
        /// </remarks>
        public static void EndEdit(
            this GridCurrentCell currentCell,
            bool focus)
        {
            // A locked current cell, or a grid with no current cell, is left untouched.
            if (currentCell.IsLocked
                || !currentCell.HasCurrentCell)
            {
                return;
            }

            // Confirms pending edits before cancelling. Calling CancelEdit alone would drop the
            // modified value.
            if (currentCell.IsModified)
            {
                _ = currentCell.ConfirmChanges();
            }

            // CancelEdit here leaves edit mode after the confirm above. The focus flag decides
            // whether the grid keeps keyboard focus.
            currentCell.CancelEdit(focus);
        }

        /// <summary>
        /// Determines whether the cell index is empty or represents header cells.
        /// </summary>
        /// <param name="index">The row-column index to check.</param>
        /// <returns>True if the index is empty or within the header rows/columns; otherwise false.</returns>
        public static bool IsEmptyOrHeaders(this RowColumnIndex index)
        {
            // Row 0 and column 0 are the header row and header column, so any index below 1 on
            // either axis counts as a header.
            return index.IsEmpty || index.RowIndex < 1 || index.ColumnIndex < 1;
        }

        #region SelectedNodes Attached Property

        /// <summary>
        /// Identifies the Sync Fusion GridTreeControl.SelectedNodes attached property.
        /// This member supports the SyncFusion infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public static readonly DependencyProperty SelectedNodesProperty =
            DependencyProperty.RegisterAttached(
                "SelectedNodes",
                typeof(GridTreeSelectionCollection),
                typeof(SyncFusionGridTreeHelper),
                new FrameworkPropertyMetadata(
                    SelectedNodesChanged));

        /// <summary>
        /// Sets the value of the Sync Fusion GridTreeControl.SelectedNodes attached property to the provided value.
        /// </summary>
        /// <param name="element">The element on which to set the property value.</param>
        /// <param name="value">The value to set.</param>
        /// <remarks>This method is for implementation of the SyncFusion grid helper attachments and should not be called by external code.</remarks>
        public static void SetSelectedNodes(GridTreeControl element, GridTreeSelectionCollection value)
        {
            element.SetValue(SelectedNodesProperty, value);
        }

        /// <summary>
        /// Gets the value of the SelectedNodes attached property set on a GridTreeControl.
        /// </summary>
        /// <param name="element">The element to read the property from.</param>
        /// <returns>The current reference to the specified attached property.</returns>
        /// <remarks>This method is for implementation of the SyncFusion grid helper attachments and should not be called by external code.</remarks>
        public static GridTreeSelectionCollection GetSelectedNodes(GridTreeControl element)
        {
            return (GridTreeSelectionCollection)element.GetValue(SelectedNodesProperty);
        }

        /// <summary>
        /// Handles changes to the SelectedNodes attached property, initializing the selection manager.
        /// </summary>
        /// <param name="sender">The dependency object to which the property was attached.</param>
        /// <param name="e">Information about the property change.</param>
        /// <exception cref="ArgumentException">Sender is not a GridTreeControl.</exception>
        private static void SelectedNodesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The property is only valid on a GridTreeControl. Attaching it to any other element
            // throws.
            if (!(sender is GridTreeControl tree))
            {
                throw new ArgumentException("Element is not a GridTreeControl");
            }

            var selectionCollection = e.NewValue as GridTreeSelectionCollection;
            // Every new collection reuses the one selection manager stored on the tree. Assigning
            // null still reaches the manager, as a null collection.
            InitializeGridTreeSelectionManager(tree).InitializeListeningCollection(selectionCollection);
        }
        #endregion

        #region SelectionChangedCommand Attached Property

        /// <summary>
        /// Identifies the SelectionChangedCommand attached property.
        /// </summary>
        public static readonly DependencyProperty SelectionChangedCommandProperty =
            DependencyProperty.RegisterAttached(
                "SelectionChangedCommand",
                typeof(ICommand),
                typeof(SyncFusionGridTreeHelper));

        /// <summary>
        /// Sets the value of the SelectionChangedCommand attached property to the provided value.
        /// </summary>
        /// <param name="element">The element on which to set the property value.</param>
        /// <param name="value">The command to execute on selection change.</param>
        public static void SetSelectionChangedCommand(GridTreeControl element, ICommand value)
        {
            element.SetValue(SelectionChangedCommandProperty, value);
        }

        /// <summary>
        /// Gets the value of the SelectionChangedCommand attached property.
        /// </summary>
        /// <param name="element">The element to read the property from.</param>
        /// <returns>The selection changed command.</returns>
        public static ICommand GetSelectionChangedCommand(GridTreeControl element)
        {
            return (ICommand)element.GetValue(SelectionChangedCommandProperty);
        }

        #endregion

        #region ISelectionManager Attached Property

        /// <summary>
        /// Identifies the GridTreeSelectionManager attached property.
        /// </summary>
        public static readonly DependencyProperty GridTreeSelectionManagerProperty =
            DependencyProperty.RegisterAttached(
                "GridTreeSelectionManager",
                typeof(GridTreeSelectionManager),
                typeof(SyncFusionGridTreeHelper));

        /// <summary>
        /// Sets the value of the GridTreeSelectionManager attached property to the provided value.
        /// </summary>
        /// <param name="element">The element on which to set the property value.</param>
        /// <param name="value">The grid tree selection manager.</param>
        public static void SetGridTreeSelectionManager(GridTreeControl element, GridTreeSelectionManager value)
        {
            element.SetValue(GridTreeSelectionManagerProperty, value);
        }

        /// <summary>
        /// Gets the value of the GridTreeSelectionManager attached property.
        /// </summary>
        /// <param name="element">The element to read the property from.</param>
        /// <returns>The grid tree selection manager.</returns>
        public static GridTreeSelectionManager GetGridTreeSelectionManager(GridTreeControl element)
        {
            return (GridTreeSelectionManager)element.GetValue(GridTreeSelectionManagerProperty);
        }

        /// <summary>
        /// Initializes or retrieves the selection manager for the specified tree.
        /// </summary>
        /// <param name="tree">The GridTreeControl to get or create the selection manager for.</param>
        /// <returns>The grid tree selection manager.</returns>
        private static GridTreeSelectionManager InitializeGridTreeSelectionManager(GridTreeControl tree)
        {
            GridTreeSelectionManager treeManager = GetGridTreeSelectionManager(tree);
            // The manager is created once per tree and kept in an attached property, so later
            // calls get the same instance back.
            if (treeManager == null)
            {
                treeManager = new GridTreeSelectionManager(tree);
                SetGridTreeSelectionManager(tree, treeManager);
            }

            return treeManager;
        }
        #endregion

        #region DropCommand Attached Property

        /// <summary>
        /// Identifies the Sync Fusion GridTreeControl.DropCommand attached property.
        /// This member supports the SyncFusion infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public static DependencyProperty DropCommandProperty =
            DependencyProperty.RegisterAttached(
                "DropCommand",
                typeof(ICommand),
                typeof(SyncFusionGridTreeHelper),
                new PropertyMetadata(OnDropCommandChanged));

        /// <summary>
        /// Handles changes to the DropCommand attached property, initializing the drag-drop helper.
        /// </summary>
        /// <param name="sender">The dependency object to which the property was attached.</param>
        /// <param name="e">Information about the property change.</param>
        /// <exception cref="ArgumentException">Sender is not a GridTreeControl.</exception>
        private static void OnDropCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Sender is the attached object.  Narrow to GridTreeControl.
            if (!(sender is GridTreeControl tree))
            {
                throw new ArgumentException("Element is not a GridTreeControl");
            }

            // To avoid a memory leak, this DragDropHelper is kept as an associated object.
            GridTreeDragDropHelper info = GetDragDropHelper(tree);
            // Only the first assignment creates a helper. Later changes to the command keep the
            // existing helper.
            if (info == null)
            {
                info = new GridTreeDragDropHelper(tree, e.NewValue as Type);
                SetDragDropHelper(tree, info);
            }
        }

        /// <summary>
        /// Gets the value of the DropCommand attached property.
        /// </summary>
        /// <param name="obj">The object to read the property from.</param>
        /// <returns>The current reference to the specified attached property.</returns>
        /// <remarks>This method is for implementation of the SyncFusion grid helper attachments and should not be called by external code.</remarks>
        public static ICommand GetDropCommand(GridTreeControl obj)
        {
            return (ICommand)obj.GetValue(DropCommandProperty);
        }

        /// <summary>
        /// Sets the value of the DropCommand attached property to the provided value.
        /// </summary>
        /// <param name="obj">The element on which to set the property value.</param>
        /// <param name="value">The value to set.</param>
        /// <remarks>This method is for implementation of the SyncFusion grid helper attachments and should not be called by external code.</remarks>
        public static void SetDropCommand(GridTreeControl obj, ICommand value)
        {
            obj.SetValue(DropCommandProperty, value);
        }
        #endregion

        #region DraggedOverCommand Attached Property

        /// <summary>
        /// Identifies the Sync Fusion GridTreeControl.DraggedOverCommand attached property.
        /// This member supports the SyncFusion infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public static DependencyProperty DraggedOverCommandProperty =
            DependencyProperty.RegisterAttached(
                "DraggedOverCommand",
                typeof(ICommand),
                typeof(SyncFusionGridTreeHelper));

        /// <summary>
        /// Gets the value of the DraggedOverCommand attached property.
        /// </summary>
        /// <param name="obj">The object to read the property from.</param>
        /// <returns>The current reference to the specified attached property.</returns>
        /// <remarks>This method is for implementation of the SyncFusion grid helper attachments and should not be called by external code.</remarks>
        public static ICommand GetDraggedOverCommand(GridTreeControl obj)
        {
            return (ICommand)obj.GetValue(DraggedOverCommandProperty);
        }

        /// <summary>
        /// Sets the value of the DraggedOverCommand attached property to the provided value.
        /// </summary>
        /// <param name="obj">The element on which to set the property value.</param>
        /// <param name="value">The value to set.</param>
        /// <remarks>This method is for implementation of the SyncFusion grid helper attachments and should not be called by external code.</remarks>
        public static void SetDraggedOverCommand(GridTreeControl obj, ICommand value)
        {
            obj.SetValue(DraggedOverCommandProperty, value);
        }
        #endregion

        #region DragDropHelper Attached Property

        /// <summary>
        /// Identifies the DragDropHelper attached property.
        /// </summary>
        public static readonly DependencyProperty DragDropHelperProperty =
            DependencyProperty.RegisterAttached(
                "DragDropHelper",
                typeof(GridTreeDragDropHelper),
                typeof(SyncFusionGridTreeHelper));

        /// <summary>
        /// Sets the value of the DragDropHelper attached property to the provided value.
        /// </summary>
        /// <param name="element">The element on which to set the property value.</param>
        /// <param name="value">The value to set.</param>
        /// <remarks>This method is for implementation of the SyncFusion grid helper attachments and should not be called by external code.</remarks>
        public static void SetDragDropHelper(GridTreeControl element, GridTreeDragDropHelper value)
        {
            element.SetValue(DragDropHelperProperty, value);
        }

        /// <summary>
        /// Gets the value of the DragDropHelper attached property.
        /// </summary>
        /// <param name="element">The element to read the property from.</param>
        /// <returns>The current reference to the specified attached property.</returns>
        /// <remarks>This method is for implementation of the SyncFusion grid helper attachments and should not be called by external code.</remarks>
        public static GridTreeDragDropHelper GetDragDropHelper(GridTreeControl element)
        {
            return (GridTreeDragDropHelper)element.GetValue(DragDropHelperProperty);
        }
        #endregion

        #region ContextMenu Attached Property

        /// <summary>
        /// Identifies the ContextMenu attached property.
        /// </summary>
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached(
            "ContextMenu",
            typeof(ContextMenu),
            typeof(SyncFusionGridTreeHelper),
            new UIPropertyMetadata(
                ContextMenuChanged));

        /// <summary>
        /// Sets the value of the ContextMenu attached property to the provided value.
        /// </summary>
        /// <param name="element">The element on which to set the property value.</param>
        /// <param name="value">The context menu to associate with the grid.</param>
        public static void SetContextMenu(GridTreeControl element, ContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }

        /// <summary>
        /// Gets the value of the ContextMenu attached property.
        /// </summary>
        /// <param name="element">The element to read the property from.</param>
        /// <returns>The context menu for the grid.</returns>
        public static ContextMenu GetContextMenu(GridTreeControl element)
        {
            return (ContextMenu)element.GetValue(ContextMenuProperty);
        }

        /// <summary>
        /// Handles changes to the ContextMenu attached property, wiring up event handlers.
        /// </summary>
        /// <param name="sender">The dependency object to which the property was attached.</param>
        /// <param name="e">Information about the property change.</param>
        /// <exception cref="ArgumentException">Sender is not a GridTreeControl.</exception>
        private static void ContextMenuChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Sender is the attached object.  Narrow to GridTreeControl.
            if (!(sender is GridTreeControl tree))
            {
                throw new ArgumentException("Element is not a GridTreeControl");
            }

            // Deal with Loading of the context menus within the associated model object's control.
            if (tree.InternalGrid == null || tree.InternalGrid.Model == null)
            {
                // Unsubscribing before subscribing keeps a single handler even when both menu
                // properties, or repeated values, trigger this method.
                tree.ModelLoaded -= tree_ModelLoaded;
                tree.ModelLoaded += tree_ModelLoaded;
            }
            else
            {
                // The model already exists. This passes the DataContext to the menus but does not
                // set the model flags, which only the ModelLoaded path sets.
                LoadContextMenu(tree);
            }

            // Menus are given the tree's DataContext now if the tree is loaded, and on Loaded
            // otherwise.
            if (tree.IsLoaded)
            {
                tree_Loaded(tree, null);
            }
            else
            {
                tree.Loaded -= tree_Loaded;
                tree.Loaded += tree_Loaded;
            }

            // Perform initialization.
            tree.PreviewMouseRightButtonUp -= tree_PreviewMouseRightButtonUp;
            // Registered once, through the same unsubscribe-then-subscribe pattern, no matter how
            // many times this method runs.
            tree.PreviewMouseRightButtonUp += tree_PreviewMouseRightButtonUp;
        }

        /// <summary>
        /// Handles the preview mouse right button up event, opening appropriate context menu.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The mouse button event data.</param>
        private static void tree_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            GridTreeControl tree = sender as GridTreeControl;
            // Hit-test that also resolves points outside the cell area. An empty index means no
            // cell was hit at all.
            RowColumnIndex index = tree.InternalGrid.PointToCellRowColumnIndexOutsideCells(e.GetPosition(tree), false);

            // Empty areas and data rows both get the standard menu. Only the header row (row index
            // below 1) gets the column header menu.
            if (index.IsEmpty)
            {
                OpenStandardContextMenu(tree, e);
            }
            else if (index.RowIndex < 1)
            {
                OpenColumnContextMenu(tree, e);
            }
            else
            {
                OpenStandardContextMenu(tree, e);
            }
        }

        /// <summary>
        /// Opens the column header context menu.
        /// </summary>
        /// <param name="tree">The GridTreeControl for which the column context menu should be opened.</param>
        /// <param name="e">The mouse button event data.</param>
        private static void OpenColumnContextMenu(GridTreeControl tree, MouseButtonEventArgs e)
        {
            ICommand cmd = GetContextMenuOpeningCommand(tree);
            if (cmd != null)
            {
                GridTreeDragDropInfo args = GetInfo(tree, e.GetPosition(tree));

                // If executed, then open the context menu.
                if (CommandHelper.CanExecute(tree, cmd, args))
                {
                    CommandHelper.Execute(tree, cmd, args);

                    // Assign a ContextMenu.
                    ContextMenu menu = GetColumnHeaderContextMenu(tree);
                    // The menu is set on the innermost grid (InternalGrid.InternalGrid), which is
                    // the element that shows it. Reassigning it on every click lets one grid swap
                    // between the header menu and the row menu.
                    tree.InternalGrid.InternalGrid.ContextMenu = menu;

                    // false keeps the existing row selection as it is. A header right-click must
                    // not select whichever row happens to lie under the point.
                    SelectionHackForContextMenus(tree, e, false);
                    return;
                }
            }

            // If here then clear context menu and exit.
            tree.InternalGrid.InternalGrid.ContextMenu = null;
            SelectionHackForContextMenus(tree, e);
        }

        /// <summary>
        /// Opens the standard context menu.
        /// </summary>
        /// <param name="tree">The GridTreeControl for which the context menu should be opened.</param>
        /// <param name="e">The mouse button event data.</param>
        private static void OpenStandardContextMenu(GridTreeControl tree, MouseButtonEventArgs e)
        {
            ICommand cmd = GetContextMenuOpeningCommand(tree);
            if (cmd != null)
            {
                GridTreeDragDropInfo args = GetInfo(tree, e.GetPosition(tree));

                // If executed, then open the context menu.
                if (CommandHelper.CanExecute(tree, cmd, args))
                {
                    CommandHelper.Execute(tree, cmd, args);

                    // Assign a ContextMenu.
                    ContextMenu menu = GetContextMenu(tree);
                    tree.InternalGrid.InternalGrid.ContextMenu = menu;

                    SelectionHackForContextMenus(tree, e);
                    return;
                }
            }

            // If here then clear context menu and exit.
            tree.InternalGrid.InternalGrid.ContextMenu = null;
            SelectionHackForContextMenus(tree, e);
        }

        /// <summary>
        /// Workaround for WPF grid whereby the context menu is not guaranteed to be associated correctly with the selected items.
        /// In this function we cache the state of the selection then change so the appearance is retained until the menu closes.
        /// </summary>
        /// <param name="tree">The tree control.</param>
        /// <param name="e">The mouse event.</param>
        /// <param name="selectCurrent">Whether to select the current item as well as the previous selection.</param>
        private static void SelectionHackForContextMenus(GridTreeControl tree, MouseButtonEventArgs e, bool selectCurrent = true)
        {
            // Here the position is taken relative to InternalGrid, whereas the right-button
            // handler measures relative to the tree. Hit-testing must use the grid's own
            // coordinates.
            Point pr = e.GetPosition(tree.InternalGrid);
            RowColumnIndex rci = tree.InternalGrid.PointToCellRowColumnIndex(pr);
            GridTreeNode node = tree.InternalGrid.GetNodeAtRowIndex(rci.RowIndex);

            // Cache the current selected items.
            List<GridTreeNode> cachedSelection = new List<GridTreeNode>();
            // With selectCurrent false (column header menu), the whole current selection is always
            // cached. With selectCurrent true, it is kept only if the clicked node is already part
            // of it. Otherwise the cache stays empty and only the clicked node is selected further
            // down.
            if (!selectCurrent || tree.SelectedNodes.Contains(node))
            {
                cachedSelection.AddRange(tree.SelectedNodes);
            }

            // Clear the selection within a blocked selection operation.
            GridTreeSelectionManager manager = GetGridTreeSelectionManager(tree);
            // Clearing and re-adding nodes happens inside a blocked selection operation, so the
            // intermediate empty selection is not pushed through the selection manager. Clearing
            // the selection also runs when there is no menu, because the early return below
            // happens after the Clear call.
            using (manager.BeginBlockSelectionOperation(false))
            {
                // Clear the selection then open the context menu.
                tree.SelectedNodes.Clear();

                // With no menu assigned, the selection stays cleared and nothing is opened or
                // restored.
                if (tree.InternalGrid.InternalGrid.ContextMenu == null)
                {
                    return;
                }

                // The menu is opened before the selection is reapplied, so the reapplied selection
                // is what shows while the menu is open.
                tree.InternalGrid.InternalGrid.ContextMenu.IsOpen = true;

                // Cancel any other mouse operations such as selection hanging.
                tree.InternalGrid.MouseControllerDispatcher.CancelMode();

                // Reapply the cached selection and select the node under the cursor.
                if (cachedSelection.Any())
                {
                    foreach (GridTreeNode cachedNode in cachedSelection)
                    {
                        // A cached node is re-added only if its item still maps to a row. A
                        // negative index means the item no longer has a row and the node is
                        // dropped.
                        int itemIndex = tree.InternalGrid.GetRowIndexFromItem(cachedNode.Item);
                        if (itemIndex >= 0)
                        {
                            tree.SelectedNodes.Add(cachedNode);
                        }
                    }
                }
                else if (selectCurrent)
                {
                    // Reached only when nothing was cached and selectCurrent is true, meaning the
                    // click was on a node outside the previous selection, so that node alone
                    // becomes selected.
                    tree.SelectedNodes.SetSelected(node, true);
                }
            }
        }

        /// <summary>
        /// Event handler for the Loaded event of the tree control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private static void tree_Loaded(object sender, RoutedEventArgs e)
        {
            GridTreeControl tree = (GridTreeControl)sender;
            LoadContextMenu(tree);
        }

        /// <summary>
        /// Loads the context menus and sets them up correctly.
        /// </summary>
        /// <param name="control">The tree control.</param>
        private static void LoadContextMenu(GridTreeControl control)
        {
            // Sort out the standard Item context menu.
            ContextMenu contextMenu = GetContextMenu(control);
            if (contextMenu != null)
            {
                // A ContextMenu lives in its own visual tree and does not inherit the DataContext,
                // so the tree's DataContext is copied onto it. This is a one-off copy taken when
                // the method runs.
                contextMenu.DataContext = control.DataContext;
            }

            // Sort out the column header contet menu.
            contextMenu = GetColumnHeaderContextMenu(control);
            if (contextMenu != null)
            {
                contextMenu.DataContext = control.DataContext;
            }
        }

        /// <summary>
        /// Event handler for the ModelLoaded event of the tree control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private static void tree_ModelLoaded(object sender, EventArgs e)
        {
            GridTreeControl control = (GridTreeControl)sender;

            // When the model is loaded, sort out the context menus on the model.
            LoadContextMenuOnModel(control);
        }

        /// <summary>
        /// Sets up the context menu correctly on the control's model.
        /// </summary>
        /// <param name="control">The tree control.</param>
        private static void LoadContextMenuOnModel(GridTreeControl control)
        {
            // Enable context menu.
            control.InternalGrid.Model.EnableContextMenu = true;

            // Disable the editor context menu.
            control.InternalGrid.Model.DisableEditorsContextMenu = true;
        }

        #endregion

        #region ContextMenuOpeningCommand Attached Property

        /// <summary>
        /// Identifies the ContextMenuOpeningCommand attached property.
        /// </summary>
        public static DependencyProperty ContextMenuOpeningCommandProperty =
            DependencyProperty.RegisterAttached(
                "ContextMenuOpeningCommand",
                typeof(ICommand),
                typeof(SyncFusionGridTreeHelper));

        /// <summary>
        /// Gets the value of the ContextMenuOpeningCommand attached property.
        /// </summary>
        /// <param name="obj">The object to read the property from.</param>
        /// <returns>The context menu opening command.</returns>
        public static ICommand GetContextMenuOpeningCommand(GridTreeControl obj)
        {
            return (ICommand)obj.GetValue(ContextMenuOpeningCommandProperty);
        }

        /// <summary>
        /// Sets the value of the ContextMenuOpeningCommand attached property to the provided value.
        /// </summary>
        /// <param name="obj">The element on which to set the property value.</param>
        /// <param name="value">The context menu opening command.</param>
        public static void SetContextMenuOpeningCommand(GridTreeControl obj, ICommand value)
        {
            obj.SetValue(ContextMenuOpeningCommandProperty, value);
        }
        #endregion

        #region ColumnHeaderContextMenu Attached Property

        /// <summary>
        /// Identifies the ColumnHeaderContextMenu attached property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderContextMenuProperty = DependencyProperty.RegisterAttached(
            "ColumnHeaderContextMenu",
            typeof(ContextMenu),
            typeof(SyncFusionGridTreeHelper),
            new UIPropertyMetadata(
                ContextMenuChanged));

        /// <summary>
        /// Sets the value of the ColumnHeaderContextMenu attached property to the provided value.
        /// </summary>
        /// <param name="element">The element on which to set the property value.</param>
        /// <param name="value">The column header context menu.</param>
        public static void SetColumnHeaderContextMenu(GridTreeControl element, ContextMenu value)
        {
            element.SetValue(ColumnHeaderContextMenuProperty, value);
        }

        /// <summary>
        /// Gets the value of the ColumnHeaderContextMenu attached property.
        /// </summary>
        /// <param name="element">The element to read the property from.</param>
        /// <returns>The column header context menu.</returns>
        public static ContextMenu GetColumnHeaderContextMenu(GridTreeControl element)
        {
            return (ContextMenu)element.GetValue(ColumnHeaderContextMenuProperty);
        }
        #endregion

        /// <summary>
        /// Gets information about a point within the tree control's grid using the data provided.
        /// </summary>
        /// <param name="tree">The GridTreeControl to query.</param>
        /// <param name="data">The data of the requesting object.</param>
        /// <param name="p">The drag and drop coordinates against the requested grid tree view.</param>
        /// <returns>The information about the point location.</returns>
        public static GridTreeDragDropInfo GetInfo(GridTreeControl tree, IDataObject data, Point p)
        {
            // Find the item at the specified location.
            RowColumnIndex index = tree.InternalGrid.PointToCellRowColumnIndexOutsideCells(p, false);

            // The specified location may identify an empty area.
            bool empty = false;
            object item = null;
            // For headers or no cell, there is no node to read. The drop counts as over empty
            // space only when it lies below the visible rows and within the width of the visible
            // columns.
            if (IsEmptyOrHeaders(index))
            {
                // Example: with a ScrollRows view size of 200 and a ScrollColumns view size of
                // 500, the point (120, 250) gives empty = true, while (600, 250) gives false.
                empty = p.Y > tree.InternalGrid.ScrollRows.ViewSize && p.X <= tree.InternalGrid.ScrollColumns.ViewSize;
            }
            else
            {
                // Row indexes 1 and up are data rows here, because IsEmptyOrHeaders has already
                // filtered out row 0.
                GridTreeNode node = tree.InternalGrid.GetNodeAtRowIndex(index.RowIndex);
                item = node.Item;
            }

            // Create the hit-type information.
            GridTreeDragDropInfo.HitType ht;
            // The hit type is always Over. No above or below position is worked out.
            ht = GridTreeDragDropInfo.HitType.Over;

            return new GridTreeDragDropInfo(index.RowIndex, index.ColumnIndex, item, data, empty, ht);
        }

        /// <summary>
        /// Gets information about a point within the tree control's grid using the default data object.
        /// </summary>
        /// <param name="tree">The GridTreeControl to query.</param>
        /// <param name="p">The point to query.</param>
        /// <returns>The information about the point location.</returns>
        internal static GridTreeDragDropInfo GetInfo(GridTreeControl tree, Point p)
        {
            return GetInfo(tree, GetDataObject(tree), p);
        }

        /// <summary>
        /// Provides a data object for the grid tree control, representing the selected items.
        /// </summary>
        /// <param name="tree">The GridTreeControl to get data for.</param>
        /// <returns>A DataObject containing the selected items.</returns>
        internal static DataObject GetDataObject(GridTreeControl tree)
        {
            GridTreeSelectionManager manager = GetGridTreeSelectionManager(tree);
            // The data object holds a list copy of the bound selection as it stands now. Later
            // selection changes do not alter it.
            return new DataObject(manager.BoundSelectionCollection.ToList<object>());
        }

        #region ExpandStateChangedCommand Attached Property

        /// <summary>
        /// Identifies the ExpandStateChangedCommand attached property.
        /// </summary>
        public static DependencyProperty ExpandStateChangedCommandProperty =
            DependencyProperty.RegisterAttached(
                "ExpandStateChangedCommand",
                typeof(ICommand),
                typeof(SyncFusionGridTreeHelper),
                new PropertyMetadata(OnExpandStateChanged));

        /// <summary>
        /// Gets the value of the ExpandStateChangedCommand attached property.
        /// </summary>
        /// <param name="obj">The object to read the property from.</param>
        /// <returns>The expand state changed command.</returns>
        public static ICommand GetExpandStateChangedCommand(GridTreeControl obj)
        {
            return (ICommand)obj.GetValue(ExpandStateChangedCommandProperty);
        }

        /// <summary>
        /// Sets the value of the ExpandStateChangedCommand attached property to the provided value.
        /// </summary>
        /// <param name="obj">The element on which to set the property value.</param>
        /// <param name="value">The expand state changed command.</param>
        public static void SetExpandStateChangedCommand(GridTreeControl obj, ICommand value)
        {
            obj.SetValue(ExpandStateChangedCommandProperty, value);
        }

        /// <summary>
        /// Handles changes to the ExpandStateChangedCommand attached property, subscribing to expand state events.
        /// </summary>
        /// <param name="sender">The dependency object to which the property was attached.</param>
        /// <param name="e">Information about the property change.</param>
        private static void OnExpandStateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GridTreeControl tree = sender as GridTreeControl;
            // Unsubscribe-then-subscribe keeps exactly one handler per tree, however many times
            // the command changes.
            tree.ExpandStateChanged -= control_ExpandStateChanged;
            tree.ExpandStateChanged += control_ExpandStateChanged;
        }

        /// <summary>
        /// Handles the ExpandStateChanged event of the GridTreeControl, executing the command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The grid tree node event data.</param>
        private static void control_ExpandStateChanged(object sender, GridTreeNodeEventArgs e)
        {
            GridTreeControl tree = sender as GridTreeControl;
            var cmd = GetExpandStateChangedCommand(tree);
            if (cmd == null)
            {
                return;
            }

            // The command receives the action and the bound item rather than the grid node, so the
            // view model does not depend on grid types.
            var param = new GridTreeNodeActioned(e.Action, e.Node.Item);
            // The command runs only if it accepts the parameter.
            if (CommandHelper.CanExecute(tree, cmd, param))
            {
                CommandHelper.Execute(tree, cmd, param);
            }
        }

        #endregion

        #region SelectedColumnCommand Attached Property

        /// <summary>
        /// Identifies the SelectedColumnCommand attached property.
        /// </summary>
        public static readonly DependencyProperty SelectedColumnCommandProperty =
            DependencyProperty.RegisterAttached(
                "SelectedColumnCommand",
                typeof(ICommand),
                typeof(SyncFusionGridTreeHelper),
                new UIPropertyMetadata(SelectedColumnCommandChanged));

        /// <summary>
        /// Sets the value of the SelectedColumnCommand attached property to the provided value.
        /// </summary>
        /// <param name="element">The element on which to set the property value.</param>
        /// <param name="value">The selected column command.</param>
        public static void SetSelectedColumnCommand(GridTreeControl element, ICommand value)
        {
            element.SetValue(SelectedColumnCommandProperty, value);
        }

        /// <summary>
        /// Gets the value of the SelectedColumnCommand attached property.
        /// </summary>
        /// <param name="element">The element to read the property from.</param>
        /// <returns>The selected column command.</returns>
        public static ICommand GetSelectedColumnCommand(GridTreeControl element)
        {
            return (ICommand)element.GetValue(SelectedColumnCommandProperty);
        }

        /// <summary>
        /// Handles changes to the SelectedColumnCommand attached property, subscribing to preview mouse down.
        /// </summary>
        /// <param name="sender">The dependency object to which the property was attached.</param>
        /// <param name="e">Information about the property change.</param>
        private static void SelectedColumnCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Sender is the attached object.  Narrow to GridTreeControl.
            if (!(sender is GridTreeControl tree))
            {
                throw new ArgumentException("Element is not a GridTreeControl");
            }

            // Subscription to mouse down to respond to column events such as selection.
            tree.PreviewMouseDown -= tree_PreviewMouseDown;
            tree.PreviewMouseDown += tree_PreviewMouseDown;
        }

        /// <summary>
        /// Handles the preview mouse down event, executing the selected column command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The mouse button event data.</param>
        private static void tree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            GridTreeControl tree = sender as GridTreeControl;

            // Check the column header is clicked.
            RowColumnIndex index = tree.InternalGrid.PointToCellRowColumnIndex(e);

            // Execute the handler with the specified parameter.
            if (index.ColumnIndex > 0)
            {
                CommandHelper.Execute(tree, GetSelectedColumnCommand(tree), tree.Columns[index.ColumnIndex - 1]);
            }
        }

        #endregion

        #region SortColumnCommand Attached Property

        /// <summary>
        /// Identifies the SortColumnCommand attached property.
        /// </summary>
        public static readonly DependencyProperty SortColumnCommandProperty =
            DependencyProperty.RegisterAttached(
                "SortColumnCommand",
                typeof(ICommand),
                typeof(SyncFusionGridTreeHelper),
                new UIPropertyMetadata(SortColumnCommandChanged));

        /// <summary>
        /// Per-tree scratch value that carries the clicked header's mapping name from button-down
        /// to button-up.
        /// </summary>
        private static DependencyProperty SortColumnMappingNameProperty { get; set; } = DependencyProperty.RegisterAttached(
            "SortColumnMappingName",
            typeof(string),
            typeof(SyncFusionGridTreeHelper));

        /// <summary>
        /// Sets the value of the SortColumnCommand attached property to the provided value.
        /// </summary>
        /// <param name="element">The element on which to set the property value.</param>
        /// <param name="value">The sort column command.</param>
        public static void SetSortColumnCommand(GridTreeControl element, ICommand value)
        {
            element.SetValue(SortColumnCommandProperty, value);
        }

        /// <summary>
        /// Gets the value of the SortColumnCommand attached property.
        /// </summary>
        /// <param name="element">The element to read the property from.</param>
        /// <returns>The sort column command.</returns>
        public static ICommand GetSortColumnCommand(GridTreeControl element)
        {
            return (ICommand)element.GetValue(SortColumnCommandProperty);
        }

        /// <summary>
        /// Handles changes to the SortColumnCommand attached property, subscribing to mouse up events.
        /// </summary>
        /// <param name="sender">The dependency object to which the property was attached.</param>
        /// <param name="e">Information about the property change.</param>
        private static void SortColumnCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Sender is the attached object.  Narrow to GridTreeControl.
            if (!(sender is GridTreeControl tree))
            {
                throw new ArgumentException("Element is not a GridTreeControl");
            }

            // Subscription to mouse down to respond to column events such as selection.
            tree.PreviewMouseLeftButtonDown -= tree_PreviewMouseLeftButtonDown;
            tree.PreviewMouseLeftButtonDown += tree_PreviewMouseLeftButtonDown;
            tree.PreviewMouseLeftButtonUp -= tree_PreviewMouseLeftButtonUp;
            tree.PreviewMouseLeftButtonUp += tree_PreviewMouseLeftButtonUp;
        }

        private static string GetSortColumnMappingName(DependencyObject obj)
        {
            return (string)obj.GetValue(SortColumnMappingNameProperty);
        }

        /// <summary>
        /// Sets the value of the SortColumnMappingName attached property to the provided value.
        /// </summary>
        /// <param name="obj">The element on which to set the property value.</param>
        /// <param name="value">The sort column mapping name.</param>
        public static void SetSortColumnMappingName(DependencyObject obj, string value)
        {
            obj.SetValue(SortColumnMappingNameProperty, value);
        }

        /// <summary>
        /// Removes the value of the SortColumnMappingName attached property.
        /// </summary>
        /// <param name="obj">The element from which to unset the property value.</param>
        public static void UnsetSortColumnMappingName(DependencyObject obj)
        {
            // UnsetValue clears the local value, so the getter falls back to the default of null.
            obj.SetValue(SortColumnMappingNameProperty, DependencyProperty.UnsetValue);
        }

        /// <summary>
        /// Handles the preview mouse left button down event, tracking the mapping name.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The mouse button event data.</param>
        private static void tree_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridTreeControl tree = sender as GridTreeControl;

            // Workaround for wpf grid.  Grid lets click on first row when grid is empty which is wrong so cache the mapping name of the clicked column here.
            RowColumnIndex index = tree.InternalGrid.PointToCellRowColumnIndexOutsideCells(e.GetPosition(tree), false);
            // Column 0 and negative indexes are the row header or outside the columns. Returning
            // here also keeps the "ColumnIndex - 1" lookup below from going negative.
            if (index.ColumnIndex <= 0)
            {
                return;
            }

            // Only a press on the header row (row 0) records the column's mapping name. A press
            // anywhere else leaves any earlier value alone, and the button-up handler always
            // clears it afterwards.
            if (index.RowIndex == 0)
            {
                // Columns are indexed from 1 in the grid because column 0 is the row header, so
                // grid column N maps to tree.Columns[N - 1]. For example, a press on grid column 3
                // reads tree.Columns[2].
                SetSortColumnMappingName(sender as DependencyObject, tree.Columns[index.ColumnIndex - 1].MappingName);
            }
        }

        /// <summary>
        /// Handles the preview mouse left button up event, executing the column sort command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The mouse button event data.</param>
        private static void tree_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            GridTreeControl tree = sender as GridTreeControl;
            RowColumnIndex index = tree.InternalGrid.PointToCellRowColumnIndexOutsideCells(e.GetPosition(tree), false);
            // Same guard as on button-down, so tree.Columns is never indexed with -1.
            if (index.ColumnIndex <= 0)
            {
                return;
            }

            // The sort command runs only when the button is released over the same header cell
            // column that was pressed. Pressing on one header and releasing on another, or
            // pressing on a data row, leaves the cached mapping name unset or different, so no
            // sort happens.
            if (index.RowIndex == 0 && GetSortColumnMappingName(sender as DependencyObject) == tree.Columns[index.ColumnIndex - 1].MappingName)
            {
                CommandHelper.Execute(tree, GetSortColumnCommand(tree), new ColumnSortInfo() { MappingName = tree.Columns[index.ColumnIndex - 1].MappingName });
            }

            // Cleared on every button-up that reaches this point, so a stale mapping name from an
            // earlier press cannot trigger a sort on a later click. A release on column 0 or less
            // returns before this line and leaves the value in place.
            UnsetSortColumnMappingName(tree);
        }
        #endregion

        #region MinColumnWidth Attached Property

        /// <summary>
        /// Identifies the MinColumnWidth attached property.
        /// </summary>
        public static readonly DependencyProperty MinColumnWidthProperty = DependencyProperty.RegisterAttached(
            "MinColumnWidth",
            typeof(int),
            typeof(SyncFusionGridTreeHelper),
            new PropertyMetadata(0, OnMinColumnWidthChanged));

        /// <summary>
        /// Handles changes to the MinColumnWidth attached property, configuring column resizing constraints.
        /// </summary>
        /// <param name="sender">The dependency object to which the property was attached.</param>
        /// <param name="args">Information about the property change.</param>
        private static void OnMinColumnWidthChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            GridTreeControl tree = (GridTreeControl)sender;
            // Zero or more turns enforcement on when the model loads. A negative value turns it
            // off.
            if ((int)args.NewValue >= 0)
            {
                // Do stuff with the minimum column width.
                tree.ModelLoaded += control_ModelLoaded;
            }
            else
            {
                // Unsubscribe from all
                tree.ModelLoaded -= control_ModelLoaded;

                // The internal grid may not exist yet. In that case there is no resize handler to
                // remove.
                if (tree.InternalGrid != null)
                {
                    tree.InternalGrid.ResizingColumns -= InternalGrid_ResizingColumns;
                }
            }
        }

        /// <summary>
        /// Event handler for the ModelLoaded event of the tree control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private static void control_ModelLoaded(object sender, EventArgs e)
        {
            GridTreeControl tree = (GridTreeControl)sender;
            // The handler is attached only once the model has loaded and the internal grid exists.
            if (tree.InternalGrid != null)
            {
                tree.InternalGrid.ResizingColumns += InternalGrid_ResizingColumns;
            }
        }

        /// <summary>
        /// Gets the value of the MinColumnWidth attached property.
        /// </summary>
        /// <param name="obj">The element to read the property from.</param>
        /// <returns>The minimum column width.</returns>
        public static int GetMinColumnWidth(DependencyObject obj)
        {
            return (int)obj.GetValue(MinColumnWidthProperty);
        }

        /// <summary>
        /// Sets the value of the MinColumnWidth attached property to the provided value.
        /// </summary>
        /// <param name="obj">The element on which to set the property value.</param>
        /// <param name="value">The minimum column width value.</param>
        public static void SetMinColumnWidth(DependencyObject obj, int value)
        {
            obj.SetValue(MinColumnWidthProperty, value);
        }

        /// <summary>
        /// Handles the ResizingColumns event, enforcing the minimum column width.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The grid resizing columns event data.</param>
        private static void InternalGrid_ResizingColumns(object sender, GridResizingColumnsEventArgs args)
        {
            // The handler reads the minimum width through the grid's parent tree, so it works for
            // any tree it is attached to.
            GridTreeControlImpl grid = sender as GridTreeControlImpl;
            if (grid == null)
            {
                return;
            }

            GridTreeControl tree = grid.ParentTreeControl;
            int min = GetMinColumnWidth(tree);
            // Example: with a minimum of 40, a drag to 25 is clamped to 40, and a drag to 60
            // passes unchanged. The default of 0 never clamps.
            if (args.Width < min)
            {
                args.Width = min;  // Cannot resize below this amount
            }
        }
        #endregion
    }
}
