/*
 * Handles the 2D takeoff select tool: it turns mouse, keyboard, context-menu, render and
 * database-change callbacks into selection changes and markup edit commands on the shared markup
 * manager. MouseDown hit-tests the click point and, depending on whether the hit markup is
 * selected and how many are selected, may create one drag-type command (move, drag-copy or vertex
 * drag) or a box selection. MouseDrag feeds the current point to whichever of these is active, and
 * MouseUp, Escape, EndToolHandle or a database change ends it. The command fields, the box
 * selection and m_last_vertex_pos (the points Render draws as highlighted vertices) are the state
 * shared by every handler, and most events rebuild or clear the highlight list. IsEditing, true
 * while any drag-type command exists, keeps the context menu from opening and disables the Ctrl+C
 * and Ctrl+V shortcuts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ContextMenu;
using Autodesk.Pelvotor.TakeoffPlugin.VM;

using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
    /// <summary>
    /// Handle mouse events for markup selection
    /// </summary>
    public class SelectToolHandle : Takeoff2DToolHandle
    {
        /// <summary>
        /// Move command for selected markups; non-null from a mouse down on a selected segment or
        /// face until it is ended and RemoveCommand drops it. Together with the next two fields it
        /// defines IsEditing.
        /// </summary>
        private DragMarkupCommand m_drag_command;
        /// <summary>
        /// Vertex drag command, created only when the mouse goes down on a vertex of the single
        /// selected markup.
        /// </summary>
        private DragVertexCommand m_drag_vertex_command;
        /// <summary>
        /// Alt-drag copy command, whose preview markups are drawn by Render and highlighted by
        /// MouseDrag.
        /// </summary>
        private DragCopyMarkupCommand m_drag_copy_command;
        /// <summary>
        /// Tab-cycling command, created on a mouse down on the single selected markup and ended
        /// without completing on the next mouse down or drag.
        /// </summary>
        private TabSwitchSelectCommand m_tab_switch_select_command;
        /// <summary>
        /// Rubber-band selection, started on a mouse down over blank space and applied or discarded
        /// by EndBoxSelection.
        /// </summary>
        private BoxSelection m_box_selection;

        /// <summary>
        /// Kept after the menu is built so MouseLeave, KeyDown and the database-change handler can
        /// check whether it is still open.
        /// </summary>
        private System.Windows.Controls.ContextMenu m_context_menu;

        public override bool ContextMenu(View view, int x, int y)
        {
            // Applies any pending box selection first, so the enabled states computed below see
            // the selection it produces.
            EndBoxSelection(true);

            // A new menu is built on every call, so each item's enabled state reflects the
            // selection at the moment of the right click and is not refreshed while the menu stays
            // open.
            m_context_menu = new System.Windows.Controls.ContextMenu();

            // create "Copy 2D Takeoffs" menu item
            MenuItem menu_copy_2d_takeoff = new MenuItem();
            menu_copy_2d_takeoff.Header = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Copy_Markup");
            menu_copy_2d_takeoff.Click += new System.Windows.RoutedEventHandler(Copy_2D_Takeoff_Click);
            // Enabled only in item view with at least one markup selected.
            menu_copy_2d_takeoff.IsEnabled = CanCopyMarkup();
            menu_copy_2d_takeoff.ToolTip = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Copy_Markup_Tooltip");
            m_context_menu.Items.Add(menu_copy_2d_takeoff);

            // create "Paste to Corresponding Item" item
            MenuItem menu_paste_corresponding = new MenuItem();
            {
                menu_paste_corresponding.Header = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Paste_To_Corresponding_Item");
                menu_paste_corresponding.Click += new System.Windows.RoutedEventHandler(Paste_Corresponding_Click);
                // Both paste items use the same CanPaste test; they differ only in the flag passed
                // to Paste.
                menu_paste_corresponding.IsEnabled = CanPaste();
                menu_paste_corresponding.ToolTip = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Paste_To_Corresponding_Item_Tooltip");
                m_context_menu.Items.Add(menu_paste_corresponding);
            }

            // create "Paste to Selected Item" or "Paste to New Item" item
            MenuItem menu_paste_selected = new MenuItem();
            {
                long? item_oom_id;
                // The out value is non-null exactly when the method returns true, so .Value below
                // is reached only with an item id. Without a current item the header reads as a
                // paste to a new item and no tooltip is set.
                if (IsPasteToSelectedVisible(out item_oom_id)) // if there is selected item in item view, Paste To Selected Item will visible
                {
                    string item_name = GetItemName(item_oom_id.Value);
                    menu_paste_selected.Header = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Paste_To_Selected_Item") + " " + item_name;
                    menu_paste_selected.ToolTip = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Paste_To_Selected_Item_Tooltip");
                }
                else
                {
                    menu_paste_selected.Header = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Paste_To_New_Item");
                }
                // Whichever header is shown, the click goes to Paste(false), the same call Ctrl+V
                // makes.
                menu_paste_selected.Click += new System.Windows.RoutedEventHandler(Paste_Selected_Click);
                menu_paste_selected.IsEnabled = CanPaste();
                m_context_menu.Items.Add(menu_paste_selected);
            }
            {
                var separator = new Separator();
                m_context_menu.Items.Add(separator);
            }

            MenuItem menu_workbook_objects = new MenuItem();
            menu_workbook_objects.Header = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Selelct_Workbook_Objects");
            menu_workbook_objects.Click += new System.Windows.RoutedEventHandler(Select_Takeoff_Objects_Click);
            menu_workbook_objects.IsEnabled = CanSelectTakeoffObject();
            m_context_menu.Items.Add(menu_workbook_objects);
            // When IsEditing is true the menu is built but left closed; the method still returns
            // true either way.
            m_context_menu.IsOpen = CanOpen();
            return true;
        }

        /// <summary>
        /// check whether the context menu can open
        /// </summary>
        /// <returns></returns>
        private bool CanOpen()
        {
            // Blocks the menu while a move, drag-copy or vertex drag exists.
            if (IsEditing)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Judge whether can copy the selected markup
        /// </summary>
        /// <returns></returns>
        private bool CanCopyMarkup()
        {
            // if it is in model setup view, it cannot paste items.
            if (TakeoffWorkbookWindowVM.Instance != null && TakeoffWorkbookWindowVM.Instance.IsItemView)
            {
                // Reached only when the workbook window view model exists and shows the item view;
                // otherwise copying is reported as unavailable.
                TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
                List<long> selected_list = manager.SelectedMarkupCollection.ToList();

                if (selected_list.Count > 0)
                {
                    return true;
                }
                
            }
            // Also returns false in item view when nothing is selected.
            return false;
        }

        /// <summary>
        /// check the command can work or not
        /// </summary>
        /// <returns>true - can work else false</returns>
        private bool CanPaste()
        {
            // if it is in model setup view, it cannot paste items.
            if (TakeoffWorkbookWindowVM.Instance != null && !TakeoffWorkbookWindowVM.Instance.IsItemView)
            {
                // Only an existing view model that is not in item view blocks pasting; with no
                // view model at all the decision falls through to the manager.
                return false;
            }
            TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
            // The manager decides whether there is clipboard content to paste.
            return manager.IsPasteAvailable;
        }

        private bool IsPasteToSelectedVisible(out long? itemId)
        {
            // get the item OOM id and item name in active item pane
            itemId = Takeoff2DMarkup.GetCurrentItem();
            // A null current item means no item is active in the item pane.
            return itemId.HasValue;
        }
        private string GetItemName(long itemId)
        {
            Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff takeoff = Autodesk.Pelvotor.Api.Takeoff
                    .DocumentExtensions.GetTakeoff(Autodesk.Pelvotor.Api.Application.MainDocument);
            // Reads the name column of the items table for this id, using the column name supplied
            // by the document's takeoff item definition.
            return Utils.DatabaseUtilities.SelectEntity(Autodesk.Pelvotor.Api.Interop.LcTkTableEnum.eITEMS, itemId, takeoff.Items.Name.Name); // Get Item name from OOM id.
        }
        /// <summary>
        /// react to the copy 2D takeoff menu click
        /// </summary>
        private void Copy_2D_Takeoff_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // end current context menu is open then copy
            Takeoff2DCommand command = new CopyMarkupCommand(this, TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
            // The copy is carried out by ending a freshly built CopyMarkupCommand with complete
            // set to true; the command is never started or stored.
            command.EndCommand(true);
        }

        /// <summary>
        /// react to the paste 2D takeoff menu click
        /// </summary>
        private void Paste_Corresponding_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // true selects the paste-to-corresponding-item behaviour; the other paste paths pass
            // false.
            TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.Paste(true);
        }

        /// <summary>
        /// react to the paste 2D takeoff to selected menu click
        /// </summary>
        private void Paste_Selected_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.Paste(false);
        }

        /// <summary>
        /// react to the select workbook objects menu click
        /// </summary>
        private void Select_Takeoff_Objects_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
            List<long> workbookObjectIds = new List<long>();
            // Gathers the workbook object id behind each selected markup, in the manager's
            // selection order.
            foreach (var selectIndex in manager.SelectedMarkupCollection)
            {
                Takeoff2DMarkup markup = manager.GetMarkup(selectIndex);
                workbookObjectIds.Add(markup.ObjectId);
            }

            long itemId = -1;
            // The -1 start value is overwritten by the out parameter. The object pane selection
            // runs only when the tree-list selection succeeds and yields the item id to select
            // within.
            if (WorkbookObjectsSelection.SelectItemInWorkbookTreeList(workbookObjectIds, out itemId))
            {
                // set kb focus to workbook window, it should be set before select workbook objects in workbook items pane, no matter the pane opened or not
                TakeoffWorkbookPanePlugin.MyPlugin.KeyboardFocus();
                // Use this function to select entities , see the detail in WorkbookObjectsSelection
                WorkbookObjectsSelection.SelectObjectsInWorkbookObjectPane(workbookObjectIds, itemId);
            }

            // Focus returns to the viewer whether or not the workbook selection succeeded.
            Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
        }

        private bool CanSelectTakeoffObject()
        {
            TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
            List<long> selected_list = manager.SelectedMarkupCollection.ToList();

            // Same outcome as CanCopyMarkup: true only in item view with a non-empty selection,
            // false when the view model is null.
            if (TakeoffWorkbookWindowVM.Instance != null && TakeoffWorkbookWindowVM.Instance.IsItemView & selected_list.Count > 0)
            {
                return true;
            }
            return false;

        }


        //**************Actually Handle Mouse Event********************//

        List<Point2D> m_last_vertex_pos = new List<Point2D>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mode"></param>
        public SelectToolHandle(MarkupToolMode mode)
            : base(mode)
        {
        }

        /// <summary>
        /// Returns the cursor for the select tool
        /// </summary>
        /// <param name="view"></param>
        /// <param name="modifier"></param>
        /// <returns></returns>
        public override Autodesk.Pelvotor.Api.Cursor GetCursor(View view, KeyModifiers modifier)
        {
            // The same arrow cursor is returned for every view and modifier state.
            return Autodesk.Pelvotor.Api.Cursor.LeftArrow;
        }

        /// <summary>
        /// handles mouse down event
        /// </summary>
        /// <param name="view"></param>
        /// <param name="modifiers"></param>
        /// <param name="button"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="timeOffset"></param>
        /// <returns></returns>
        public override bool  MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            // left button
            if (button == 1)
            {
                // With Space held, the left press is consumed without touching selection, snapping
                // or commands.
                if (modifiers.HasFlag(KeyModifiers.SpaceKeyIsDown))
                {
                    return true;
                }

                // Drops the snap result and highlighted vertices left over from the previous
                // gesture.
                SnapResult = null;
                m_last_vertex_pos.Clear();

                // clear the state of TabSwitchSelect, as long as MouseDown
                if (m_tab_switch_select_command != null)
                {
                    // Any earlier tab cycle is abandoned; a new one is created below if the click
                    // lands on the single selected markup.
                    m_tab_switch_select_command.EndCommand(false);
                    m_tab_switch_select_command = null;
                }
                // Hit tests and command points all work in camera space, so the window pixel
                // position is converted once here.
                Point2D point = WindowToCameraSpace(view, x, y);

                TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
                // res is null when nothing is under the cursor, which sends the click to the
                // blank-space handler and starts a box selection.
                HitTestResult res = manager.HitTest(point, HitType.None);
                if (res != null)
                {
                    // Four outcomes: a selected markup with one selected, a selected markup among
                    // several, an unselected markup, or blank space.
                    if (manager.IsMarkupSelected(res.Markup))
                    {
                        // Relies on the manager exposing SelectedMarkup only when exactly one
                        // markup is selected.
                        if (IsSingleMarkupSelected(manager)) //only one mark selected
                        {
                            HandleMouseDownOnSelectedMarkupWhenSingleSelected(manager, res, point, modifiers);
                        }
                        else
                        {
                            HandleMouseDownOnSelectedMarkupWhenMultipleSelected(manager, res, point, modifiers);
                        }
                    }
                    else
                    {
                        HandleMouseDownOnNonSelectedMarkup(manager, res, point, modifiers);
                    }
                }
                else
                {
                    HandleMouseDownOnBlankSpace(manager, res, point, modifiers);
                }
                // update hit test result
                res = manager.HitTest(point, HitType.None);
                // highlight markup vertices
                HighlightVertices(res);
                //set overlay to dirty
                OverlayDirty = true;

                // A left press is always reported as handled once it gets past the Space check.
                return true;
            }
            else if (button == 3)
            {
                // disable middle click for vertext editing tool
                return true;
            }
            else
            {
                // Buttons other than left and the one handled above are left to the framework.
                return false;
            }
        }

        /// <summary>
        /// Handles mouse up event
        /// </summary>
        /// <param name="view"></param>
        /// <param name="modifiers"></param>
        /// <param name="button"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="timeOffset"></param>
        /// <returns></returns>
        public override bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            // Only left-button releases end gestures; other buttons are passed through.
            if (button != 1)
            {
                return false;
            }
            // Snap and highlight state from the drag are cleared; the highlight is rebuilt at the
            // end from a fresh hit test.
            SnapResult = null;
            m_last_vertex_pos.Clear();

            Point2D point = WindowToCameraSpace(view, x, y);

            TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;

            // At most one of these branches runs, checked in the order move, vertex drag,
            // drag-copy.
            if (m_drag_command != null)
            {
                // Passing the release point before ending makes the final movement part of the
                // committed move.
                m_drag_command.SetCurrentDragPoint(point);
                //drag command ended with no drag
                if (!m_drag_command.EndCommand(true))
                {
                    // A click without movement collapses the selection to the selected markup
                    // under the cursor. For example, with three markups selected, clicking one of
                    // them without dragging leaves only that one selected; if no selected markup
                    // is under the point, the selection ends up empty.
                    HitTestResult res = manager.HitTestSelected(point, HitType.None);

                    // The clear and the reselect are made inside the manager's EditSelection
                    // scope.
                    using (manager.EditSelection())
                    {
                        manager.ClearSelection();

                        if (res != null)
                        {
                            res.Markup.Selected = true;
                            // For the Polygon Backout Markup, the polygon markup should also be selected while the polygon backout markup is selected.
                            if (res.Markup.Type == MarkupType.BACKOUT)
                            {
                                // The cast assumes every markup typed BACKOUT is a
                                // TakeoffPolygonBackoutMarkup; its Markup property is the owning
                                // polygon.
                                var backoutWrapper = res.Markup as TakeoffPolygonBackoutMarkup;
                                backoutWrapper.Markup.Selected = true;
                            }
                        }
                    }
                }

            }
            //end drag command
            else if (m_drag_vertex_command != null)
            {
                //manual snapping if no snapping result
                Point2D initialCursor = m_drag_vertex_command.InitialDragCursor;
                // Recomputes the final vertex position when the cursor has moved from its start
                // within a relative tolerance of 1e-9, or when MouseDrag has already set
                // Available. The target is the start vertex plus the cursor delta: vertex (10,5),
                // cursor from (12,6) to (15,4) gives (13,3).
                if (!Takeoff2DCommand.AlmostEqualRelative(initialCursor.X, point.X, 1e-9) || !Takeoff2DCommand.AlmostEqualRelative(initialCursor.Y, point.Y, 1e-9) || m_drag_vertex_command.Available)
                {
                    Point2D initialVertex = m_drag_vertex_command.InitialDragVertex;
                    double deltaX = point.X - initialCursor.X;
                    double deltaY = point.Y - initialCursor.Y;

                    Point2D tnewVerItemPos = new Point2D(initialVertex.X + deltaX, initialVertex.Y + deltaY);
                    Point3D vPosition3D = new Point3D(tnewVerItemPos.X, tnewVerItemPos.Y, 0);
                    // Snapping works on window pixels, so the model point is converted back to
                    // window space; the int casts truncate fractional pixels.
                    Point2D vPositionWin = Takeoff2DMarkupUtility.ModelToWindowSpace((LcOaViewer)view.Viewer, vPosition3D);

                    if (SnapTool.Snap(view, modifiers, (int)vPositionWin.X, (int)vPositionWin.Y, timeOffset))
                    {
                        SnapResult = SnapTool.GetSnapResult();
                        // A successful snap replaces the computed position with the snap point.
                        tnewVerItemPos = SnapResult.SnapPoint;
                    }
                    m_drag_vertex_command.SetCurrentDragVertexPoint(tnewVerItemPos);

                }
                // The vertex drag is ended with complete set to true even when the cursor never
                // moved.
                m_drag_vertex_command.EndCommand(true);
            }
            else if (m_drag_copy_command != null)
            {
                // As with the move, the release point is applied before the copy is committed.
                m_drag_copy_command.SetCurrentDragPoint(point);
                //drag command ended with no drag
                if (!m_drag_copy_command.EndCommand(true))
                {
                    // An Alt-click on a selected markup without dragging toggles it off; Alt must
                    // still be held at release.
                    HitTestResult res = manager.HitTestSelected(point, HitType.None);
                    if (res != null && (modifiers & KeyModifiers.AltKeyIsDown) != 0)
                    {
                        res.Markup.Selected = false;
                    }
                }
            }

            // Applies a box selection whose second point differs from its first; a box that never
            // grew is just discarded.
            EndBoxSelection(true);

            // highlight markup vertices
            HitTestResult resMarkup = manager.HitTestSelected(point, HitType.None);
            // After release the highlight follows the selected markup under the cursor, or is
            // emptied when there is none.
            if (resMarkup != null)
            {
                HighlightVertices(resMarkup);
            }
            else
            {
                m_last_vertex_pos.Clear();
            }

            OverlayDirty = true;

            // The release is reported as unhandled, unlike MouseDown and MouseMove.
            return false;
        }

        /// <summary>
        /// Handle mouse move event
        /// </summary>
        /// <param name="view"></param>
        /// <param name="modifiers"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="timeOffset"></param>
        /// <returns></returns>
        public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            //snap point to markup first
            Point2D point = WindowToCameraSpace(view, x, y);
            // Only selected markups are hit-tested, so hovering highlights vertices on the current
            // selection only.
            TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;

            HitTestResult res = manager.HitTestSelected(point, HitType.None);
            // highlight markup vertices
            HighlightVertices(res);

            // Default status text, replaced below depending on the selection and what lies under
            // the cursor.
            string sBarText = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Selection_Status");

            if (manager.SelectedMarkupCount > 0)
            {
                if (res != null)
                {
                    // Only vertex, segment and face hits count as hovering the selection.
                    if (res.Type == HitType.Vertex || res.Type == HitType.Segment || res.Type == HitType.Face)
                    {
                        // Polygon Backout Markup also need to fire selection change events and SelectedMarkupCount++.
                        sBarText = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Selection_Status_Hover_Selected_Markups");
                        // With exactly one markup selected, every non-backout markup is hit-tested
                        // with HitType.eAll; more than one hit means several markups overlap at
                        // the cursor, and the status text says so.
                        if (manager.SelectedMarkupCount == 1)
                        {
                            List<Takeoff2DMarkup> hittingMarkups = new List<Takeoff2DMarkup>();
                            foreach (Takeoff2DMarkup markup in manager.MarkupCollection)
                            {
                                if (markup.Type == MarkupType.BACKOUT) continue;
                                res = markup.HitTest(point, HitType.eAll);
                                if (res != null)
                                {
                                    hittingMarkups.Add(res.Markup);
                                }
                            }
                            if (hittingMarkups.Count > 1)
                            {
                                sBarText = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Selection_Status_Hover_Overlapping_Markups");
                            }
                        }
                    }
                }
                else
                {
                    // Some markups are selected, but none of them is under the cursor.
                    sBarText = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Selection_Status_Markups_Selected");
                }
            }
            // The status text is raised on every move, even when it has not changed.
            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(sBarText));

            OverlayDirty = true;

            // Moves are always reported as handled.
            return true;
        }

        /// <summary>
        /// Handle mouse drag event
        /// </summary>
        /// <param name="view"></param>
        /// <param name="modifiers"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="timeOffset"></param>
        /// <returns></returns>
        public override bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            // clear the state of TabSwitchSelect, as long as drag
            if (m_tab_switch_select_command != null)
            {
                // A drag ends any tab-cycling started by the preceding mouse down.
                m_tab_switch_select_command.EndCommand(false);
                m_tab_switch_select_command = null;
            }

            //clear last highlight vertices
            SnapResult = null;
            // The highlight list is rebuilt from the active gesture further down.
            m_last_vertex_pos.Clear();

            TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;

            //auto pan
            if (m_drag_command != null
                || m_drag_copy_command != null
                || m_drag_vertex_command != null
                || m_box_selection != null)
            {
                // Auto-pan may change x and y by reference, so the camera-space point is computed
                // only afterwards.
                AutoPanOnMouseReachViewBoundary(view, modifiers, ref x, ref y);
            }

            Point2D point = WindowToCameraSpace(view, x, y);

            if (m_drag_command != null)
            {
                // The move command receives each new point, and the highlight follows the moved
                // geometry.
                m_drag_command.SetCurrentDragPoint(point);

                if (m_drag_command.DragMarkup != null)
                {
                    // When the command holds a DragMarkup, only that markup's own points are
                    // highlighted; otherwise every selected markup except backouts is highlighted
                    // together with its backouts.
                    AddMarkupVertices(m_last_vertex_pos, m_drag_command.DragMarkup, true);
                }
                else
                {
                    foreach (long id in manager.SelectedMarkupCollection)
                    {
                        Takeoff2DMarkup markup = manager.GetMarkup(id);
                        if (markup.Type == MarkupType.BACKOUT) continue;
                        AddMarkupVertices(m_last_vertex_pos, markup, false);
                    }
                }
            }
            else if (m_drag_copy_command != null)
            {
                // The copy preview follows the cursor, and its render markups supply the
                // highlighted points.
                m_drag_copy_command.SetCurrentDragPoint(point);

                foreach (Takeoff2DMarkup markup in m_drag_copy_command.GetRenderMarkups())
                {
                    if (markup.Type == MarkupType.BACKOUT) continue;
                    AddMarkupVertices(m_last_vertex_pos, markup, false);
                }
            }
            else if (m_drag_vertex_command != null)
            {

                Point2D initialCursor = m_drag_vertex_command.InitialDragCursor;
                // The vertex drag becomes active once the cursor leaves its start point. After
                // Available is set it stays set, so moving back onto the start point still updates
                // the vertex.
                if (!Takeoff2DCommand.AlmostEqualRelative(initialCursor.X, point.X, 1e-9) || !Takeoff2DCommand.AlmostEqualRelative(initialCursor.Y, point.Y, 1e-9) || m_drag_vertex_command.Available)
                {
                    m_drag_vertex_command.Available = true;
                    Point2D initialVertex = m_drag_vertex_command.InitialDragVertex;
                    double deltaX = point.X - initialCursor.X;
                    double deltaY = point.Y - initialCursor.Y;

                    Point2D tnewVerItemPos = new Point2D(initialVertex.X + deltaX, initialVertex.Y + deltaY);
                    
                    Point3D vPosition3D = new Point3D(tnewVerItemPos.X, tnewVerItemPos.Y, 0);
                    // Same start-vertex-plus-delta and snapping steps as in MouseUp, so the
                    // previewed position matches the committed one.
                    Point2D vPositionWin = Takeoff2DMarkupUtility.ModelToWindowSpace((LcOaViewer)view.Viewer, vPosition3D);

                    if (SnapTool.Snap(view, modifiers, (int)vPositionWin.X, (int)vPositionWin.Y, timeOffset))
                    {
                        SnapResult = SnapTool.GetSnapResult();
                        tnewVerItemPos = SnapResult.SnapPoint;
                    }
                    m_drag_vertex_command.SetCurrentDragVertexPoint(tnewVerItemPos);
                    // Only the dragged vertex is highlighted.
                    m_last_vertex_pos.Add(tnewVerItemPos);
                }
            }
            else if (m_box_selection != null)
            {
                // The box becomes available only once this point differs from the first.
                m_box_selection.SetSecondPoint(point);
            }

            OverlayDirty = true;

            // Drags are always reported as handled.
            return true;
        }

        public override bool MouseLeave(View view, double timeOffset)
        {
            // Returning false before anything is cleared leaves the open menu and the current
            // highlight untouched.
            if (m_context_menu != null && m_context_menu.IsOpen)
            {
                return false; // passing MouseLeave event to framework to handle context menu
            }

            // Leaving the view removes the vertex highlight before the base handling runs.
            m_last_vertex_pos.Clear();
            OverlayDirty = true;

            return base.MouseLeave(view, timeOffset);
        }

        /// <summary>
        /// Handle key down event
        /// </summary>
        /// <param name="view"></param>
        /// <param name="modifier"></param>
        /// <param name="key"></param>
        /// <param name="timeOffset"></param>
        /// <returns></returns>
        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            // While the menu is open every key is consumed; Escape closes it and no other key
            // reaches the tool.
            if (m_context_menu != null && m_context_menu.IsOpen)
            {
                if (key == System.Windows.Input.KeyInterop.VirtualKeyFromKey(Key.Escape))
                {
                    m_context_menu.IsOpen = false;
                    OverlayDirty = true;

                    return true;
                }
                else
                {
                    return true;
                }
            }

            // Any key press clears the vertex highlight.
            m_last_vertex_pos.Clear();

            // Delete runs through a DeleteSelectCommand that is ended at once, and only when
            // neither a move nor a vertex drag exists.
            if (key == System.Windows.Input.KeyInterop.VirtualKeyFromKey(Key.Delete) && m_drag_command == null && m_drag_vertex_command == null)
            {
                DeleteSelectCommand command = new DeleteSelectCommand(this, TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
                command.EndCommand(true);
            }

            // tab key to switch selection
            if (key == System.Windows.Input.KeyInterop.VirtualKeyFromKey(Key.Tab) && m_tab_switch_select_command != null)
            {
                // Tab cycles only while a tab-switch command exists, which is between a mouse down
                // on the single selected markup and the next mouse down or drag. The modifier must
                // be exactly Shift to go backwards; Shift with another modifier steps forward.
                if (modifier == KeyModifiers.ShiftKeyIsDown)
                {
                    m_tab_switch_select_command.SwitchPrevious();
                }
                else
                {
                    m_tab_switch_select_command.SwitchNext();
                }
            }

            // Escape cancels the active gesture in the order move, drag-copy, vertex drag, grown
            // box. Otherwise it clears the selection, and that includes the case where a box
            // exists but was never grown.
            if (key == System.Windows.Input.KeyInterop.VirtualKeyFromKey(Key.Escape))
            {
                if (m_drag_command != null)
                {
                    m_drag_command.EndCommand(false);
                }
                else if (m_drag_copy_command != null)
                {
                    m_drag_copy_command.EndCommand(false);
                }
                else if (m_drag_vertex_command != null)
                {
                    m_drag_vertex_command.EndCommand(false);
                }
                else if (m_box_selection != null && m_box_selection.Available)
                {
                    // Dropping the box here discards it without selecting anything.
                    m_box_selection = null;
                }
                else
                {
                    TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.ClearSelection();
                }

            }
            // The shortcuts are ignored while a drag-type command exists, and the equality test
            // means Ctrl must be the only modifier.
            if (!IsEditing)
            {
                if (key == System.Windows.Input.KeyInterop.VirtualKeyFromKey(Key.C) && modifier == KeyModifiers.ControlKeyIsDown)
                {
                    Takeoff2DCommand command = new CopyMarkupCommand(this, TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
                    command.EndCommand(true);
                }
                if (key == System.Windows.Input.KeyInterop.VirtualKeyFromKey(Key.V) && modifier == KeyModifiers.ControlKeyIsDown)
                {
                    TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.Paste(false);
                }
            }

            OverlayDirty = true;

            // The base result decides whether the key counts as handled.
            return base.KeyDown(view, modifier, key, timeOffset);
        }

        /// <summary>
        /// Draws the tool's overlay; the RenderLevel checks show that this is called for several
        /// overlay levels, and each part is drawn only at its own level.
        /// </summary>
        public override void Render(ITakeoffGraphics graphics)
        {
            //draw highlighted vertices
            if (m_last_vertex_pos.Count > 0)
            {
                // Highlighted vertices use the highlight color at full opacity with an
                // all-bits-set stipple pattern, which gives solid lines.
                graphics.Color(Takeoff2DDrawOptions.instance.HighlightColor, 1.0);
                graphics.LineStipple(0, 65535);
                DrawVertices(graphics, m_last_vertex_pos, true);
            }

            //draw drag copy graphics
            if (m_drag_copy_command != null)
            {
                // Copy previews are drawn at every level except the vertex-highlight level.
                if (graphics.RenderLevel != OverlayRenderLevel.HighlightVertex)
                {
                    List<Takeoff2DMarkup> markups = m_drag_copy_command.GetRenderMarkups();

                    if (markups != null && markups.Count > 0)
                    {
                        foreach (Takeoff2DMarkup markup in markups)
                        {
                            markup.Draw(graphics, false, false);
                        }
                    }
                }
                //draw drag copy graphics
                if (m_last_vertex_pos.Count > 0)
                {
                    // During a drag-copy the same vertices are drawn a second time in white, after
                    // the highlight-colored pass.
                    graphics.Color(Color.White, 1.0);
                    graphics.LineStipple(0, 65535);
                    DrawVertices(graphics, m_last_vertex_pos, true);
                }
            }

            //draw box selection
            if (m_box_selection != null && graphics.RenderLevel == OverlayRenderLevel.HighlightVertex)
            {
                m_box_selection.Render(graphics);
            }

            base.Render(graphics);
        }

        /// <summary>
        /// On a database change the open menu is closed and each drag-type command is cancelled
        /// without completing; the tab-switch command and the box selection are left as they are.
        /// </summary>
        public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
            // clear and end the ongoing action when received database changed message, 
            if (m_context_menu != null && m_context_menu.IsOpen)
            {
                m_context_menu.IsOpen = false;
            }

            if (m_drag_command != null)
            {
                m_drag_command.EndCommand(false);
            }
            if (m_drag_copy_command != null)
            {
                m_drag_copy_command.EndCommand(false);
            }
            if (m_drag_vertex_command != null)
            {
                m_drag_vertex_command.EndCommand(false);
            }

            m_last_vertex_pos.Clear();

            // A MouseMove is replayed at the current cursor position with no modifiers, which
            // rebuilds the hover highlight and the status text against the changed data.
            int x = 0;
            int y = 0;
            View view = Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView;

            // The cast assumes the active view's viewer is an LcOpKernelViewer, which is what
            // provides GetCursorPos.
            LcOpKernelViewer kernel = (LcOpKernelViewer)view.Viewer;
            kernel.GetCursorPos(ref x, ref y);
            MouseMove(view, 0, x, y, 0d);
        }

        /// <summary>
        /// keydown with escape key buried
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected virtual bool OnEscKeyDownSwitchToSelectTool(ushort key)
        {
            // The base implementation reports the key as not handled; subclasses can override it.
            return false;
        }

        /// <summary>
        /// Ends every remaining command, including tab cycling, with the caller's complete flag.
        /// The box selection is not applied here.
        /// </summary>
        public override void EndToolHandle(bool complete)
        {
            ClearSnapRelated();
            if (m_drag_command != null)
            {
                m_drag_command.EndCommand(complete);
            }
            if (m_drag_copy_command != null)
            {
                m_drag_copy_command.EndCommand(complete);
            }
            if (m_drag_vertex_command != null)
            {
                m_drag_vertex_command.EndCommand(complete);
            }
            if (m_tab_switch_select_command != null)
            {
                m_tab_switch_select_command.EndCommand(complete);
            }

            m_last_vertex_pos.Clear();

            // remove the last markup vertex highlight.
            Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.All);
        }

        /// <summary>
        /// Drops the command references without ending them, leaves the tab-switch command and the
        /// box selection in place, and clears the highlight and snap state.
        /// </summary>
        public override void RemoveCommand()
        {
            m_drag_command = null;
            m_drag_copy_command = null;
            m_drag_vertex_command = null;
            m_last_vertex_pos.Clear();
            ClearSnapRelated();
        }

        /// <summary>
        /// Replays the current cursor position with no modifiers: as a drag while a gesture is
        /// active, so previews and auto-pan update, and as a move otherwise. It then requests a
        /// full redraw and always returns true.
        /// </summary>
        protected override bool ForceRefreshMouseStatus(View view)
        {
            int x = 0;
            int y = 0;
            LcOpKernelViewer kernel = (LcOpKernelViewer)view.Viewer;
            kernel.GetCursorPos(ref x, ref y);
            if (m_drag_command != null
            || m_drag_copy_command != null
            || m_drag_vertex_command != null
            || m_box_selection != null)
            {
                MouseDrag(view, 0, x, y, 0);
            }
            else
            {
                MouseMove(view, 0, x, y, 0);
            }

            view.RequestDelayedRedraw(ViewRedrawRequests.All);
            return true;
        }

        private bool IsSingleMarkupSelected(TakeoffMarkupManager manager)
        {
            // SelectedMarkup is treated as non-null exactly when one markup is selected.
            return manager.SelectedMarkup != null;
        }

        /// <summary>
        /// Every mouse down on the single selected markup creates a tab-switch command anchored at
        /// the hit markup and point. What else starts depends on the hit type; any other hit type
        /// starts nothing more.
        /// </summary>
        private void HandleMouseDownOnSelectedMarkupWhenSingleSelected(TakeoffMarkupManager manager, HitTestResult res, Point2D point, KeyModifiers modifiers)
        {
            m_tab_switch_select_command = new TabSwitchSelectCommand(this, manager);
            m_tab_switch_select_command.Initialize(res.Markup, point);

            if (res.Type == HitType.Vertex)
            {
                // A vertex hit starts a vertex drag, recording the click as the initial cursor and
                // the markup with its vertex index; the click point is highlighted at once.
                m_drag_vertex_command = new DragVertexCommand(this, manager);
                m_drag_vertex_command.BeginDragCursor(point);
                m_drag_vertex_command.SetMarkupAndVertexIndex(res.Markup, res.Index);
                m_last_vertex_pos.Add(point);
            }
            else if (res.Type == HitType.Segment)
            {
                MarkupType type = res.Markup.Type;
                // Drag-copy from a segment is refused for a polygon that has backouts and for a
                // backout itself; Alt then falls back to an ordinary move.
                bool can_drag_copy = true;
                if (type == MarkupType.POLYGON)
                {
                    TakeoffPolygonMarkup polygon_wrapper = res.Markup as TakeoffPolygonMarkup;
                    if (polygon_wrapper.Backouts.Count > 0)
                    {
                        can_drag_copy = false;
                    }
                }
                else if (type == MarkupType.BACKOUT)
                {
                    can_drag_copy = false;
                }

                if ((modifiers & KeyModifiers.AltKeyIsDown) != 0 && can_drag_copy)
                {
                    m_drag_copy_command = new DragCopyMarkupCommand(this, manager);
                    m_drag_copy_command.BeginDragPoint(point);
                }
                else
                {
                    m_drag_command = new DragMarkupCommand(this, manager);
                    // In this branch the hit type is Segment, so the move is given the hit markup.
                    m_drag_command.BeginDragPoint(point, res.Type == HitType.Face ? null : res.Markup);
                }

            }
            else if (res.Type == HitType.Face)
            {
                // A face hit allows drag-copy with Alt for any markup type, without the backout
                // check made for segments.
                if ((modifiers & KeyModifiers.AltKeyIsDown) != 0)
                {
                    m_drag_copy_command = new DragCopyMarkupCommand(this, manager);
                    m_drag_copy_command.BeginDragPoint(point);
                }
                else
                {
                    m_drag_command = new DragMarkupCommand(this, manager);
                    // The hit type here is Face, so the move is started with no single drag
                    // markup.
                    m_drag_command.BeginDragPoint(point, res.Type == HitType.Face ? null : res.Markup);
                }
            }
        }

        private void HandleMouseDownOnSelectedMarkupWhenMultipleSelected(TakeoffMarkupManager manager, HitTestResult res, Point2D point, KeyModifiers modifiers)
        {
            // With several markups selected, the whole selection is moved, or drag-copied when Alt
            // is held.
            if ((modifiers & KeyModifiers.AltKeyIsDown) != 0)
            {
                m_drag_copy_command = new DragCopyMarkupCommand(this, manager);
                m_drag_copy_command.BeginDragPoint(point);
            }
            else
            {
                m_drag_command = new DragMarkupCommand(this, manager);
                m_drag_command.BeginDragPoint(point, null);
            }
        }

        private void HandleMouseDownOnNonSelectedMarkup(TakeoffMarkupManager manager, HitTestResult res, Point2D point, KeyModifiers modifiers)
        {
            // Alt adds the hit markup to the selection and starts nothing else, so Alt-clicking
            // builds up a multiple selection.
            if ((modifiers & KeyModifiers.AltKeyIsDown) != 0)
            {
                res.Markup.Selected = true;
            }
            else
            {
                // Without Alt the selection is replaced by the hit markup, which is then
                // hit-tested again against the selection and handled as a single-selected click,
                // so one press both selects and can begin a drag.
                manager.ClearSelection();
                res.Markup.Selected = true;
                res = manager.HitTestSelected(point, HitType.None);
                HandleMouseDownOnSelectedMarkupWhenSingleSelected(manager, res, point, modifiers);
            }
        }

        private void HandleMouseDownOnBlankSpace(TakeoffMarkupManager manager, HitTestResult res, Point2D point, KeyModifiers modifiers)
        {
            // Alt keeps the existing selection, so the box adds to it; without Alt the selection
            // is cleared first.
            if ((modifiers & KeyModifiers.AltKeyIsDown) == 0)
            {
                manager.ClearSelection();
            }
            // Every blank-space press starts a box at the click point; it stays unavailable until
            // a drag moves the second point away from it.
            m_box_selection = new BoxSelection(point);
        }

        public bool IsEditing
        {
            get
            {
                // Only the three drag-type commands count as editing; a box selection or tab
                // cycling does not.
                bool editing = m_drag_command != null
                    || m_drag_copy_command != null
                    || m_drag_vertex_command != null;
                return editing;
            }
        }

        /// <summary>
        /// With complete true, selects every visible non-backout markup that lies fully inside the
        /// grown box. It only ever adds to the selection, and the box is always dropped at the end,
        /// including when complete is false.
        /// </summary>
        private void EndBoxSelection(bool complete)
        {
            if (complete)
            {
                TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
                if (m_box_selection != null && m_box_selection.Available)
                {
                    BoundingBox2D selBox = m_box_selection.GetSelectionBoundingBox();
                    using (manager.EditSelection())
                    {
                        foreach (Takeoff2DMarkup markup in manager.MarkupCollection)
                        {
                            if (markup.Type != MarkupType.BACKOUT && markup.Visible)
                            {
                                if (markup.Type == MarkupType.POLYGON)
                                {
                                    TakeoffPolygonMarkup polygon = markup as TakeoffPolygonMarkup;
                                    if (polygon.Backouts.Count > 0)
                                    {
                                        // Polygons with backouts are measured by the points of all
                                        // tessellation edge loops instead of their ordinary
                                        // bounding box.
                                        var loops = polygon.TessellationEdge;
                                        if (loops.Count > 0 && loops[0].Count > 0)
                                        {
                                            // The box is seeded with the first loop's first point
                                            // and then extended by every point, so the seed point
                                            // is simply added a second time.
                                            var box = new BoundingBox2D(loops[0][0]);
                                            foreach (var loop in loops)
                                            {
                                                foreach (var p in loop)
                                                {
                                                    box.Add(p);
                                                }
                                            }

                                            // A polygon handled here skips the general check
                                            // below, whether or not it was selected.
                                            if (!box.Within(selBox)) continue;
                                            markup.Selected = true;
                                            continue;
                                        }
                                    }
                                }
                                // All other markups, and backout polygons whose loops are empty,
                                // use their own bounding box.
                                BoundingBox2D bound_box = markup.GetBoundingBox();

                                if (bound_box.Within(selBox))
                                {
                                    markup.Selected = true;
                                }
                            }
                        }
                    }
                }
            }

            //clear box selection
            m_box_selection = null;
        }

        /// <summary>
        /// Highlight hitted vertices
        /// If the hit object is a segment, highlight all vertices of the segment.
        /// If the hit object is a face, highlight all vertices of selected markup.
        /// </summary>
        /// <param name="res"></param>
        private void HighlightVertices(HitTestResult res)
        {
            // The highlight list is always rebuilt from scratch, and a null result leaves it
            // empty.
            m_last_vertex_pos.Clear();

            if (res != null)
            {
                TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;

                bool highlight_all_selected = false;
                // With one markup selected: a vertex hit highlights just that position, a segment
                // hit the hit markup's own points, and a face hit every selected markup.
                if (manager.SelectedMarkup != null)
                {
                    if ((res.Type == HitType.Vertex))
                    {
                        m_last_vertex_pos.Add(res.Position);
                    }
                    else if (res.Type == HitType.Segment)
                    {
                        AddMarkupVertices(m_last_vertex_pos, res.Markup, true);
                    }
                    else if (res.Type == HitType.Face)
                    {
                        highlight_all_selected = true;
                    }
                }
                else if (res.Type != HitType.None)
                {
                    // With several markups selected, any real hit highlights every selected
                    // markup.
                    highlight_all_selected = true;
                }

                if (highlight_all_selected)
                {
                    foreach (long id in manager.SelectedMarkupCollection)
                    {
                        Takeoff2DMarkup markup = manager.GetMarkup(id);
                        // Backouts and groups are skipped here; a polygon's backout points are
                        // still added through AddMarkupVertices.
                        if (markup.Type != MarkupType.BACKOUT && markup.Type != MarkupType.GROUP)
                        {
                            AddMarkupVertices(m_last_vertex_pos, markup, false);
                        }
                    }
                }
            }
        }

        private void AddMarkupVertices(List<Point2D> vertices, Takeoff2DMarkup markup, bool onlySelf)
        {
            // Groups contribute no points.
            if (markup.Type == MarkupType.GROUP) return;

            vertices.AddRange(markup.PointList);

            // With onlySelf false a polygon also contributes the points of each of its backouts.
            // Every caller passes m_last_vertex_pos, so these points land in the same list as the
            // polygon's own.
            if (!onlySelf && markup.Type == MarkupType.POLYGON)
            {
                TakeoffPolygonMarkup polygon = markup as TakeoffPolygonMarkup;
                foreach (TakeoffPolygonBackoutMarkup backout in polygon.Backouts)
                {
                    m_last_vertex_pos.AddRange(backout.PointList);
                }
            }
        }

        /// <summary>
        /// Box selection
        /// </summary>
        public class BoxSelection
        {
            /// <summary>
            /// The corner recorded at mouse down; the opposite corner is set while dragging.
            /// </summary>
            Point2D m_firstPoint;
            Point2D m_secondPoint;

            /// <summary>
            /// True only while a second point exists that differs from the first in X or Y.
            /// </summary>
            bool m_available;

            public BoxSelection(Point2D firstPoint)
            {
                m_firstPoint = firstPoint;
                m_secondPoint = null;
                m_available = false;
            }

            /// <summary>
            /// A null point, or one equal to the first within a relative tolerance of 1e-9, resets
            /// the box to unavailable. For example, with first (2,3), a second point (2,3) leaves
            /// it unavailable, while (2,3.5) makes it available.
            /// </summary>
            public void SetSecondPoint(Point2D secondPoint)
            {
                if (secondPoint != null)
                {
                    if (!Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D.Takeoff2DCommand.AlmostEqualRelative(m_firstPoint.X, secondPoint.X, 1e-9)
                        || !Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D.Takeoff2DCommand.AlmostEqualRelative(m_firstPoint.Y, secondPoint.Y, 1e-9))
                    {
                        m_secondPoint = secondPoint;
                        m_available = true;
                        return;
                    }
                }
                m_secondPoint = null;
                m_available = false;
            }

            public bool Available { get { return m_available; } }

            /// <summary>
            /// Needs Available to be true, since m_secondPoint is null otherwise; EndBoxSelection
            /// checks this before calling.
            /// </summary>
            public BoundingBox2D GetSelectionBoundingBox()
            {
                BoundingBox2D bound_box = new BoundingBox2D(m_firstPoint);
                bound_box.Add(m_secondPoint);
                return bound_box;
            }

            public void Render(ITakeoffGraphics graphics)
            {
                if (m_available)
                {
                    graphics.LineWidth(2.0);
                    graphics.Color(Takeoff2DDrawOptions.instance.BoxSelectionBoderColor, 1.0);
                    graphics.LineStipple(0, 65535);
                    // The rectangle's corners are taken in order around the box: first (0,0) and
                    // second (4,2) give (0,0), (0,2), (4,2), (4,0).
                    Point2D v1 = new Point2D(m_firstPoint.X, m_secondPoint.Y);
                    Point2D v2 = new Point2D(m_secondPoint.X, m_firstPoint.Y);
                    List<Point2D> vertices = new List<Point2D>();
                    vertices.Add(m_firstPoint);
                    vertices.Add(v1);
                    vertices.Add(m_secondPoint);
                    vertices.Add(v2);
                    // A closed outline two units wide is drawn first, then the same four corners
                    // are filled in the body color at 0.42 opacity.
                    graphics.Polyline(vertices, true);
                    graphics.Color(Takeoff2DDrawOptions.instance.BoxSelectionBodyColor, 0.42);
                    graphics.Polygon(vertices);
                }
            }
        }
    }
}
