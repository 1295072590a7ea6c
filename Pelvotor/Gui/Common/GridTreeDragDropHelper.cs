/*
 * Adds drag-and-drop, multi-select click handling and combo box button clicks to a Syncfusion
 * GridTreeControl by hooking preview mouse and drag events on its inner grid once the model
 * exists. A left press on an already selected node arms a possible drag. A later move past the
 * system drag distance starts DoDragDrop with a data object from SyncFusionGridTreeHelper. A
 * release without such a move reduces a multi-selection to the pressed node. While this tree is
 * the drag source, the drag-over and feedback handlers scroll near the edges and pick effects and
 * cursors from the dragged-over command's CanExecute, and a drop runs the tree's drop command when
 * it can execute.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Syncfusion.Windows.Controls.Cells;
using Syncfusion.Windows.Controls.Grid;
using Syncfusion.Windows.Controls.Scroll;

namespace Autodesk.Pelvotor.Gui.Common
{
    public class GridTreeDragDropHelper
    {
        /// <summary>
        /// Cell under the last left press; it stays Empty until the first press and is reused by
        /// the mouse-up and combo box logic.
        /// </summary>
        private RowColumnIndex m_mouseDownCell = RowColumnIndex.Empty;
        /// <summary>
        /// Press position in InternalGrid coordinates, compared against move positions to decide
        /// when a drag starts.
        /// </summary>
        private Point m_mouseDownPoint = new Point(0, 0);
        /// <summary>
        /// Latest pointer position in InternalGrid coordinates, written by mouse move and drag-over
        /// and read by the feedback handler to find the row under the cursor.
        /// </summary>
        private Point m_lastMovePoint = new Point(0, 0);
        private GridTreeNode m_mouseDownNode;
        /// <summary>
        /// Armed only by a modifier-free press on a selected node that is not on the expansion
        /// glyph and not during editing; cleared when a drag starts or the button is released.
        /// </summary>
        private bool m_potentialDrag;
        private GridTreeControl m_tree;
        /// <summary>
        /// True only while DoDragDrop runs, so drag-over reacts only to drags that started in this
        /// tree.
        /// </summary>
        private bool m_isDraggingFromThisTree;
        private Type m_dataType;
        /// <summary>
        /// Width of the strip at the right edge of a ComboBox cell that counts as its dropdown
        /// button.
        /// </summary>
        private const double s_comboWidth = 15;
        /// <summary>
        /// Height of the band at the bottom of the viewport that triggers downward scrolling during
        /// a drag.
        /// </summary>
        private const int DEFAULT_ROW_HEIGHT = 20;

        public GridTreeDragDropHelper(GridTreeControl tree, Type dataType)
        {
            m_tree = tree;
            m_dataType = dataType;

            tree.AllowDrop = true;
            tree.NotifyPropertyChanges = true;
            // Without an inner grid there is nothing to hook yet, so setup waits for ModelLoaded;
            // otherwise it runs at once with null arguments, which the handler ignores.
            if (tree.InternalGrid == null)
            {
                tree.ModelLoaded += tree_ModelLoaded;
            }
            else
            {
                tree_ModelLoaded(null, null);
            }
        }

        private void tree_ModelLoaded(object sender, EventArgs e)
        {
            m_tree.Model.Options.ActivateCurrentCellBehavior = GridCellActivateAction.ClickOnCell;
            m_tree.InternalGrid.PreviewDragOver += InternalGrid_PreviewDragOver;
            m_tree.InternalGrid.PreviewDrop += InternalGrid_PreviewDrop;
            m_tree.InternalGrid.PreviewGiveFeedback += InternalGrid_PreviewGiveFeedback;
            m_tree.InternalGrid.PreviewMouseLeftButtonDown += InternalGrid_PreviewMouseLeftButtonDown;
            m_tree.InternalGrid.MouseLeftButtonUp += InternalGrid_MouseLeftButtonUp;
            m_tree.InternalGrid.PreviewMouseMove += InternalGrid_PreviewMouseMove;
            // Unsubscribing keeps the handlers from being attached twice if ModelLoaded is raised
            // again; when called directly from the constructor this removal is a no-op.
            m_tree.ModelLoaded -= tree_ModelLoaded;
        }

        private void InternalGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The mouse-down handler swallowed the press to keep a multi-selection for dragging,
            // so a release with no drag must apply a normal click: with three nodes selected,
            // pressing and releasing on one of them leaves only that node selected.
            if (m_potentialDrag && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && m_tree.SelectedNodes.Count > 1) // drag was intended but never happened - mouse up without movement
            {
                var copy = SyncFusionGridTreeHelper.GetSelectedNodes(m_tree);
                using (copy.PerformEdit())
                {
                    GridTreeNode oldSingle = null;
                    var clickedNode = m_tree.InternalGrid.GetNodeAtRowIndex(m_mouseDownCell.RowIndex);
                    // The pressed node is kept only if it is still selected; otherwise the
                    // selection ends up empty.
                    if (clickedNode != null && clickedNode.IsSelected)
                        oldSingle = clickedNode;
                    m_tree.SelectedNodes.Clear();
                    if (oldSingle != null)
                        m_tree.SelectedNodes.Add(oldSingle);
                    
                    m_tree.InternalGrid.InvalidateCells();
                    // Moves the current cell to the pressed cell so it matches the new single
                    // selection.
                    m_tree.InternalGrid.CurrentCell.MoveTo(m_mouseDownCell);
                }
            }
            // Cleared on every release, whether or not the selection changed.
            m_potentialDrag = false;
        }

        private void InternalGrid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Only an armed press with the left button still down and no Ctrl or Shift can become
            // a drag.
            if (m_potentialDrag && Mouse.LeftButton == MouseButtonState.Pressed &&
                !Keyboard.Modifiers.HasFlag(ModifierKeys.Control) &&
                !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                m_lastMovePoint = e.GetPosition(m_tree.InternalGrid);
                var draggedOverIndex = m_tree.InternalGrid.PointToCellRowColumnIndex(m_lastMovePoint);
                // Pointer is outside any cell; the press stays armed until a move lands on a cell.
                if (draggedOverIndex.IsEmpty)
                {
                    return;
                }

                // Only body rows from 1 to RowCount that map to a node can start a drag.
                if (draggedOverIndex.RowIndex > 0 && draggedOverIndex.RowIndex <= m_tree.InternalGrid.Model.RowCount)
                {
                    var node = m_tree.InternalGrid.GetNodeAtRowIndex(draggedOverIndex.RowIndex);
                    if (node != null)
                    {
                        // Either axis exceeding the system minimum starts the drag, e.g. a move of
                        // 1 pixel across and 10 down starts it whenever the vertical minimum is
                        // below 10.
                        if (Math.Abs(m_lastMovePoint.X - m_mouseDownPoint.X) >
                            SystemParameters.MinimumHorizontalDragDistance ||
                            Math.Abs(m_lastMovePoint.Y - m_mouseDownPoint.Y) >
                            SystemParameters.MinimumVerticalDragDistance)
                        {
                            // Disarmed before the blocking drag call so moves raised afterwards
                            // cannot start a second drag.
                            m_potentialDrag = false;
                            m_isDraggingFromThisTree = true;

                            var dataObject = SyncFusionGridTreeHelper.GetDataObject(m_tree);

                            DragDropEffects data;

                            // Ends any editing in the current cell before the drag begins.
                            SyncFusionGridTreeHelper.EndEdit(m_tree.InternalGrid.CurrentCell, false);

                            try
                            {
                                // DoDragDrop blocks until the drop ends, and while it runs the
                                // drag-over handler sees the flag set to true.
                                data = DragDrop.DoDragDrop(m_tree, dataObject, DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move);
                            }
                            catch (System.Runtime.Serialization.SerializationException ex)
                            {
                            }

                            e.Handled = true;
                            // Reset only after the drag loop returns, so later drags from other
                            // sources are ignored by drag-over.
                            m_isDraggingFromThisTree = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determine if the command can handle the dragged over item
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool CanDrop(Point p)
        {
            // With no dragged-over command every position is accepted; otherwise the command's
            // CanExecute decides, given the info built for the point.
            var cmd = SyncFusionGridTreeHelper.GetDraggedOverCommand(m_tree);
            if (cmd != null)
            {
                var info = SyncFusionGridTreeHelper.GetInfo(m_tree, p);

                return Gui.Common.View.CommandHelper.CanExecute(m_tree, cmd, info, null);
            }
            return true;
        }

        private void InternalGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var curPoint = e.GetPosition(m_tree.InternalGrid);
            m_mouseDownPoint = e.GetPosition(m_tree.InternalGrid);

            // The hit test uses the position relative to the tree control, not the inner grid.
            m_mouseDownCell = m_tree.InternalGrid.PointToCellRowColumnIndexOutsideCells(e.GetPosition(m_tree), false);
            // Presses on headers or empty space leave all handling to the grid.
            if (SyncFusionGridTreeHelper.IsEmptyOrHeaders(m_mouseDownCell))
                return;
            m_mouseDownNode = m_tree.InternalGrid.GetNodeAtRowIndex(m_mouseDownCell.RowIndex);
            if (m_mouseDownNode == null)
                return;
            
            // With Ctrl or Shift held the grid's own selection handling runs untouched.
            if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                // A combo box button click takes priority over arming a drag.
                if (TestAndPerformComboboxClick(e))
                {
                    e.Handled = true;
                }
                else if (m_mouseDownNode.IsSelected)
                {
                    // Glyph clicks and presses during editing are left to the grid so it can
                    // expand, collapse or keep editing.
                    if (IsMouseClickOnExpansionGlyph(m_tree, e, m_mouseDownCell))
                    {
                        m_potentialDrag = false;
                    }
                    else if (m_tree.InternalGrid.CurrentCell.IsEditing)
                    {
                        m_potentialDrag = false;
                    }
                    else
                    {

                        // Marking the press handled stops the grid from collapsing the
                        // multi-selection before a drag can start; focus moves to the tree if it
                        // is elsewhere.
                        m_potentialDrag = true;
                        if (!m_tree.IsKeyboardFocusWithin)
                            m_tree.Focus();

                        e.Handled = true;
                    }
                }
            }

            if (e.Handled)
            {
                // For any handled press, the selection manager's pending mouse-up work is flushed
                // here.
                var selManager = SyncFusionGridTreeHelper.GetGridTreeSelectionManager(m_tree);
                if (selManager != null)
                    selManager.ProcessPendingMouseUpHandling();  // prevents multi-select changing to single-select

            }
        }

        /// <summary>
        /// Returns true only when the press lands in the right-hand button strip of a ComboBox cell
        /// whose dropdown is not open, after selecting the row, moving the current cell and raising
        /// the click on the renderer.
        /// </summary>
        private bool TestAndPerformComboboxClick(MouseButtonEventArgs e)
        {
            Point clickPoint = e.GetPosition(m_tree.InternalGrid);

            var renderInfo = m_tree.InternalGrid.GetRenderStyleInfo(m_mouseDownCell);

            // If the click is on a combobox dropdown button, select the row and click the button
            if (renderInfo
.CellRenderer != null
                && m_mouseDownCell.RowIndex >= 0
                && m_mouseDownCell.ColumnIndex >= 0
                && m_tree.Model[m_mouseDownCell.RowIndex, m_mouseDownCell.ColumnIndex].CellType == "ComboBox")
            {
                var renderer = renderInfo
.CellRenderer as GridCellComboBoxCellRenderer;

                // Only test for button click if the combobox isn't already open (otherwise the standard handling will close it)
                if (renderer != null && !IsDropDownOpen(renderer, m_mouseDownCell, clickPoint))
                {
                    Rect rowCellRect = m_tree.InternalGrid.CellSpanToRect(ScrollAxisRegion.Body, ScrollAxisRegion.Body,
                        new CellSpanInfo(m_mouseDownCell.RowIndex, m_mouseDownCell.ColumnIndex, m_mouseDownCell.RowIndex, m_mouseDownCell.ColumnIndex));
                    // Narrows the cell rectangle to its rightmost s_comboWidth: a cell from X 100
                    // to 180 gives a strip from 165 to 180, so a click at 170 hits the button.
                    rowCellRect.X = rowCellRect.Right - s_comboWidth;
                    rowCellRect.Width = s_comboWidth;
                    if (!rowCellRect.Contains(clickPoint))
                    {
                        return false;
                    }
                    
                    GridTreeNode clickedNode = m_tree.InternalGrid.GetNodeAtRowIndex(m_mouseDownCell.RowIndex);
                    // An unselected row replaces all grid selections with that whole row; a row
                    // already selected keeps the existing selection.
                    if (!m_tree.SelectedNodes.Contains(clickedNode))
                    {
                        m_tree.Model.Selections.Clear();
                        var gridRangeInfo = GridRangeInfo.Row(m_mouseDownCell.RowIndex);
                        m_tree.Model.Selections.Add(gridRangeInfo);
                    }

                    // Select current cell on click
                    m_tree.InternalGrid.CurrentCell.MoveTo(m_mouseDownCell, new GridActivateCurrentCellOptions()
                    {
                        IsActivateTriggeredByMouseDownIntoUIElement = true,
                        SetCurrentCellOptions = (GridSetCurrentCellOptions)33
                    });


                    // Create the dropdown ui element if it doesn't already exist
                    renderer.EnsureCurrentCellUIElement();

                    // Set the mouse capture so that the dropdown will stay open
                    if (Mouse.Captured != m_tree.InternalGrid)
                        Mouse.Capture(m_tree.InternalGrid, CaptureMode.SubTree);

                    // Send the click event
                    renderer.RaiseGridCellClick(m_mouseDownCell.RowIndex, m_mouseDownCell.ColumnIndex, new Syncfusion.Windows.Controls.Scroll.MouseControllerEventArgs(e, true, e.ChangedButton, e.ClickCount, clickPoint, 0));

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reports the dropdown closed when the renderer has no current cell state; otherwise turns
        /// off AllowGridToFocus, makes sure the UI element exists, and reads its IsDropDownOpen.
        /// </summary>
        private bool IsDropDownOpen(GridCellComboBoxCellRenderer renderer, RowColumnIndex mouseDownCell, Point clickPoint)
        {
            // Shortcut the logic
            if (!renderer.HasCurrentCellState)
                return false;

            renderer.AllowGridToFocus = false;
            return renderer.EnsureCurrentCellUIElement() && renderer.CurrentCellUIElement != null && renderer.CurrentCellUIElement.IsDropDownOpen;
        }
        

        /// <summary>
        /// Treats a click as on the expansion glyph when its offset from the cell's left edge is
        /// below the text indent for the node's level, and the column is clipped by less than 10 or
        /// the visible body width equals the cell width plus NodeColumnWidth.
        /// </summary>
        public static bool IsMouseClickOnExpansionGlyph(GridTreeControl tree, MouseButtonEventArgs e, RowColumnIndex rc)
        {
            GridTreeNode n;
            var rowType = GetGridRowType(tree, rc.RowIndex, out n);
            if (n == null)
                return false;

            var columnWidth = tree.InternalGrid.InternalGrid.ColumnWidths[rc.ColumnIndex];
            var cellRect = tree.InternalGrid.InternalGrid.RangeToClippedVisibleRect(rc);
            var visibleWidth = tree.InternalGrid.InternalGrid.GetClipRect(ScrollAxisRegion.Body, ScrollAxisRegion.Body).Width;

            // Hidden part of the column: a column 200 wide with 195 visible gives 5, which passes
            // the clipping test.
            var clippedWidth = columnWidth - cellRect.Width;

            var pt = e.GetPosition(tree.InternalGrid);
            var cellClientRect = tree.InternalGrid.RangeToClippedVisibleRect(GridRangeInfo.Cell(rc.RowIndex, rc.ColumnIndex));

            return (pt.X - cellClientRect.Left) <
                GetTextIndent(tree, n.Level) &&
                (clippedWidth < 10 || visibleWidth == (cellRect.Width + tree.InternalGrid.NodeColumnWidth));
        }

        /// <summary>
        /// Classifies a grid row and returns its node through n: header rows come before
        /// HeaderRows, footer rows lie past RowCount minus FooterRows, and a node whose item is a
        /// string is a separator.
        /// </summary>
        static GridTreeRowType GetGridRowType(GridTreeControl tree, int gridRowIndex, out GridTreeNode n)
        {
            n = tree.InternalGrid.GetNodeAtRowIndex(gridRowIndex);

            var rowType = GridTreeRowType.Regular;
            if (gridRowIndex < tree.InternalGrid.Model.HeaderRows)
                rowType = GridTreeRowType.HeaderRow;
            else if (gridRowIndex > tree.InternalGrid.Model.RowCount -
                     tree.InternalGrid.Model.FooterRows)
                rowType = GridTreeRowType.FooterRow;
            else if (n != null && n.Item is string)
                rowType = GridTreeRowType.OuterSeperator;
            return rowType;
        }

        /// <summary>
        /// Estimates the x offset where a node's text starts, which the glyph test uses as the end
        /// of the glyph area.
        /// </summary>
        static double GetTextIndent(GridTreeControl tree, int level)
        {
            // With NodeColumnWidth 20 and level 1 this default gives 41; CircledPlusMinus and
            // TriangleGlyph give 2 * 11 + 10 = 32, while PlusMinus and Auto give 45.
            double textIndent = ((level + 1) * tree.InternalGrid.NodeColumnWidth) + 1;
            switch (tree.InternalGrid.ExpandGlyphType)
            {
                case GridTreeExpandGlyph.CircledPlusMinus:
                case GridTreeExpandGlyph.TriangleGlyph:
                    textIndent = (level + 1) * (tree.InternalGrid.NodeColumnWidth - 9) + 10;
                    break;
                case GridTreeExpandGlyph.PlusMinus:
                    textIndent = ((level + 1) * tree.InternalGrid.NodeColumnWidth) + 5;
                    break;
                case GridTreeExpandGlyph.Auto:
                    textIndent = ((level + 1) * tree.InternalGrid.NodeColumnWidth) + 5;
                    break;
            }
            return textIndent;
        }

        /// <summary>
        /// The drop is always marked handled, so the grid's own drop handling is skipped even when
        /// no command runs.
        /// </summary>
        private void InternalGrid_PreviewDrop(object sender, DragEventArgs e)
        {
            ExecuteDrop(e);
            e.Handled = true;
        }

        /// <summary>
        /// Builds info from the dropped data and the position relative to the tree, then executes
        /// the drop command only if CanExecute agrees.
        /// </summary>
        private void ExecuteDrop(DragEventArgs e)
        {
            var dropCmd = SyncFusionGridTreeHelper.GetDropCommand(m_tree);
            if (dropCmd != null)
            {
                var info = SyncFusionGridTreeHelper.GetInfo(m_tree, e.Data, e.GetPosition(m_tree));

                if (Gui.Common.View.CommandHelper.CanExecute(m_tree, dropCmd, info, null))
                {
                    Gui.Common.View.CommandHelper.Execute(m_tree, dropCmd, info, null);
                }
            }
        }

        private void InternalGrid_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Drags from other sources are not touched here.
            if (m_isDraggingFromThisTree)
            {
                m_lastMovePoint = e.GetPosition(m_tree.InternalGrid);
                PerformDragScrolling(m_lastMovePoint);

                if (CanDrop(m_lastMovePoint))
                {
                    // this is here because if the mouse is outside the control the
                    // cursor doesn't get reset because the gridtreecontrol isn't
                    // performing some kind of drag and drop behaviour.
                    m_tree.Cursor = null;

                    // An accepted position always reports Move, though the drag also allowed Copy.
                    e.Effects = DragDropEffects.Move;
                }
                else
                {
                    m_tree.Cursor = Cursors.No;

                    e.Effects = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Scroll range left below the viewport, truncated to an int and never negative: extent
        /// 500.5 with viewport 300 gives 200.
        /// </summary>
        int ScrollableHeight()
        {
            return (int) Math.Max(0, m_tree.InternalGrid.ExtentHeight - m_tree.InternalGrid.ViewportHeight);
        }

        /// <summary>
        /// Scrolls one line down when the pointer is within DEFAULT_ROW_HEIGHT of the viewport
        /// bottom and not at the end, or one line up when it is within 40 of the top and not at the
        /// start; with a 300-high viewport, Y 285 scrolls down and Y 30 scrolls up.
        /// </summary>
        void PerformDragScrolling(Point mousePoint)
        {
            if (mousePoint.Y > m_tree.InternalGrid.ViewportHeight - DEFAULT_ROW_HEIGHT &&
                m_tree.InternalGrid.VerticalOffset !=
                ScrollableHeight())
            {
                m_tree.InternalGrid.LineDown();
            }
            else if (mousePoint.Y < 40 &&
                     m_tree.InternalGrid.VerticalOffset != 0)
            {
                m_tree.InternalGrid.LineUp();
            }
        }

        private void InternalGrid_PreviewGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Uses the last point recorded by drag-over or mouse move to find the row under the
            // cursor.
            var rowColIndex = m_tree.InternalGrid.PointToCellRowColumnIndex(m_lastMovePoint);
            // Near the last visible row, and not on the final row, the next row is scrolled into
            // view and the UI thread pauses 50 ms, which limits scroll speed.
            if (!rowColIndex.IsEmpty && rowColIndex.RowIndex >= m_tree.InternalGrid.ScrollRows.LastBodyVisibleLineIndex - 1 && rowColIndex.RowIndex < m_tree.InternalGrid.Model.RowCount)
            {
                m_tree.InternalGrid.ScrollInView(new RowColumnIndex(rowColIndex.RowIndex + 1, 0));
                Thread.Sleep(50);
            }

            // Near the first scrolled row, for rows past index 2, the previous row is brought into
            // view the same way.
            if (!rowColIndex.IsEmpty && rowColIndex.RowIndex <= m_tree.InternalGrid.ScrollRows.ScrollLineIndex + 1 && rowColIndex.RowIndex > 2)
            {
                m_tree.InternalGrid.ScrollInView(new RowColumnIndex(rowColIndex.RowIndex - 1, 0));
                Thread.Sleep(50);
            }

            // Accepted positions show the default drag cursors; rejected ones force the No cursor.
            if (CanDrop(m_lastMovePoint))
            {
                e.UseDefaultCursors = true;
                Mouse.SetCursor(Cursors.None);
            }
            else
            {
                e.UseDefaultCursors = false;
                Mouse.SetCursor(Cursors.No);
            }

            e.Handled = true;
        }
    }
}
