/*
 * Turns a rectangle dragged in the 2D view into candidate polygon or polyline markups, offers
 * several ways to pick among them, and commits the chosen set. A button-1 press starts a box
 * selection, a drag moves its second corner, and the release maps the box into window coordinates.
 * The release then runs polygon generation twice (unconnected, then connected) and collects closed
 * figures, filling five result lists, one per AutoPolyMode. Modes whose list is non-empty count as
 * useful; the first useful one becomes current, a floating toolbar appears at the release point,
 * and preview markups are built from that mode's list. Hovering or clicking toolbar buttons, arrow
 * keys, and clicks inside the preview change the mode or the polygon/polyline choice and rebuild
 * the preview. CommitPreviewMarkups hands the preview to an AutoPolyCommand, and ClearAll resets
 * the shared state, so previews are only meaningful between a successful release and the next
 * ClearAll.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using LcUOption = Autodesk.Pelvotor.Api.Interop.LcUOption;
    using View = Autodesk.Pelvotor.Api.View;
    public class AutoPolyToolHandle : Takeoff2DToolHandle
    {
        /// <summary>
        /// Declaration order matters: GetAllModes, the toolbar button index and the button image
        /// number (value + 1) all follow these implicit values 0 to 4.
        /// </summary>
        public enum AutoPolyMode
        {
            MaxPoly,
            MinPoly,
            MaxConnectedPoly,
            MinConnectedPoly,
            ClosedFigure
        }

        /// <summary>
        /// Chooses polygon or polyline output for GetMarkupsFromPoints and SwithPolylinePolygon;
        /// ClearAll does not reset it, so the choice carries over to the next selection.
        /// </summary>
        private bool m_gen_polygon;

        /// <summary>
        /// Non-null from a button-1 press until release, a key 27 cancel or ClearAll; MouseDrag and
        /// Render act only while it is set.
        /// </summary>
        private SelectToolHandle.BoxSelection m_box_selection;
        /// <summary>
        /// Index into GetAllModes when talking to the float bar; ClearAll resets it to MaxPoly.
        /// </summary>
        private AutoPolyToolHandle.AutoPolyMode m_auto_poly_mode;

        /// <summary>
        /// Rebuilt from scratch by CreatePreviewMarkups on every mode change; null after ClearAll.
        /// </summary>
        private List<Takeoff2DMarkup> m_preview_markups;

        /// <summary>
        /// These five lists are filled only in MouseUp and nulled by ClearAll; IsAutoPolyModeUseful
        /// treats null and empty alike.
        /// </summary>
        private List<TakeoffGeometryPolygon> m_min_polygons;
        private List<TakeoffGeometryPolygon> m_max_polygons;

        private List<TakeoffGeometryPolygon> m_min_connected_polygons;
        private List<TakeoffGeometryPolygon> m_max_connected_polygons;

        private List<TakeoffGeometryPathFigure> m_closed_figures;

        /// <summary>
        /// Receives line segments from the first (unconnected) generation pass only.
        /// </summary>
        private List<TakeoffPickGeometryLineSeg> m_line_segs;

        /// <summary>
        /// Gates the toolbar hit tests in MouseDown and MouseMove, toolbar rendering, arrow-key
        /// mode cycling and RefreshCanvasForKeyEvents.
        /// </summary>
        private bool m_show_tool_bar;

        /// <summary>
        /// Raw window coordinates of the release that produced results, used as the anchor for
        /// drawing the float bar.
        /// </summary>
        private Point2D m_window_space_click_point;
        /// <summary>
        /// Captured at press time and passed as trace_shortest_path at release, so only the Shift
        /// state at the press counts.
        /// </summary>
        private bool m_shift_pressed_while_mouse_down;

        private DelayAction m_delay_window_focus_action;

        private int m_total_auto_poly_mode_num = 5;

        const int m_bar_x_offset = 10;
        const int m_bar_y_offset = 10;

        /// <summary>
        /// The two offsets (10, 10) are passed to the float bar renderer at construction.
        /// </summary>
        private TakeoffFloatBarRender m_float_bar = new TakeoffFloatBarRender(m_bar_x_offset, m_bar_y_offset);

        public bool IsEditing => false;

        public AutoPolyToolHandle(MarkupToolMode mode) : base(mode)
        {
            this.m_total_auto_poly_mode_num = System.Enum.GetNames(typeof(AutoPolyToolHandle.AutoPolyMode)).Length;
        }

        public override Autodesk.Pelvotor.Api.Cursor GetCursor(View view, KeyModifiers modifier)
        {
            return Autodesk.Pelvotor.Api.Cursor.Cross;
        }

        /// <summary>
        /// Button 1 is tried against the toolbar first, then the existing preview, and only
        /// otherwise starts a new box; button 3 commits and resets.
        /// </summary>
        public override bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            if (button == 1)
            {
                // An Alt press with button 1 is consumed without starting or changing anything.
                if (modifiers.HasFlag(KeyModifiers.AltKeyIsDown))
                {
                    return true;
                }

                Autodesk.Pelvotor.Api.Point2D clickPoints = new Point2D(x, y);

                // The toolbar hit test runs before any box logic, so a click on a toolbar button
                // never discards the current results.
                if (this.m_show_tool_bar)
                {
                    int activeButtonIndex = -1;
                    // activeButtonIndex stays negative when no button is hit; the bool result
                    // decides whether this click also commits.
                    bool is_mouse_press_down = this.m_float_bar.GetActiveButtonByPoint(view, clickPoints, out activeButtonIndex);
                    this.OverlayDirty = true;
                    if (activeButtonIndex >= 0)
                    {
                        // The button index maps into GetAllModes, which has the same order as the
                        // buttons built by GetCanvasButtons.
                        this.m_auto_poly_mode = GetAllModes()[activeButtonIndex];
                        this.CreatePreviewMarkups();
                        // When the bar reports the press, the preview for the newly chosen mode is
                        // committed and all state is reset in the same click.
                        if (is_mouse_press_down)
                        {
                            CommitPreviewMarkups();
                            ClearAll();
                        }
                        return true;
                    }
                }

                Point2D point = this.WindowToCameraSpace(view, x, y);
                // A click inside the current preview flips between polygon and polyline output
                // instead of starting a new selection.
                if (BucketToolHandle.IsPointInPreviewMarkups(point, this.m_preview_markups))
                {
                    this.m_gen_polygon = !this.m_gen_polygon;
                    this.m_preview_markups = BucketToolHandle.SwithPolylinePolygon(this.m_preview_markups, this.m_gen_polygon);
                    this.OverlayDirty = true;
                    return true;
                }

                // Any other click discards the previous results and preview without committing
                // them.
                this.ClearAll();
                this.m_shift_pressed_while_mouse_down = false;
                if ((modifiers & KeyModifiers.ShiftKeyIsDown) != 0)
                {
                    this.m_shift_pressed_while_mouse_down = true;
                }
                this.m_box_selection = new SelectToolHandle.BoxSelection(point);
                this.OverlayDirty = true;
                return true;
            }
            else if (button == 3)
            {
                // Commits whatever preview exists (CommitPreviewMarkups does nothing when there is
                // none), then resets.
                this.CommitPreviewMarkups();
                this.ClearAll();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finishes a box selection: runs both generation passes and the closed-figure search, then
        /// shows the toolbar for the first useful mode.
        /// </summary>
        public override bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            if (button != 1)
            {
                return false;
            }

            Point2D cpnt2 = this.WindowToCameraSpace(view, x, y);

            // A box that does not report Available is ignored, and the previous state is left
            // untouched.
            if (this.m_box_selection != null && this.m_box_selection.Available)
            {
                TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.ClearSelection();
                BoundingBox2D selection_bounding_box = this.m_box_selection.GetSelectionBoundingBox();
                // The box corners, held in the space returned by WindowToCameraSpace, are mapped
                // back to window coordinates with Z set to 0 for the generator.
                Point2D wpnt_min = Takeoff2DMarkupUtility.ModelToWindowSpace((LcOaViewer)view.Viewer, new Point3D(selection_bounding_box.MinPoint.X, selection_bounding_box.MinPoint.Y, 0));
                Point2D wpnt_max = Takeoff2DMarkupUtility.ModelToWindowSpace((LcOaViewer)view.Viewer, new Point3D(selection_bounding_box.MaxPoint.X, selection_bounding_box.MaxPoint.Y, 0));
                // Mapping can reverse corner order on either axis, so each coordinate is
                // re-sorted; for example, corners mapping to (100, 40) and (20, 90) become min
                // (20, 40) and max (100, 90).
                Point2D wpnt_real_min = new Point2D(Math.Min(wpnt_min.X, wpnt_max.X), Math.Min(wpnt_min.Y, wpnt_max.Y));
                Point2D wpnt_real_max = new Point2D(Math.Max(wpnt_min.X, wpnt_max.X), Math.Max(wpnt_min.Y, wpnt_max.Y));
                bool trace_shortest_path = this.m_shift_pressed_while_mouse_down;
                string polygon_tip = Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Polygon_By_Auto_Poly_Tool");
                using (ProgressHelper.BeginProgress(polygon_tip, polygon_tip, false))
                {
                    this.m_line_segs = new List<TakeoffPickGeometryLineSeg>();

                    //Min Polygon
                    bool gen_offset_polygon = false;
                    // The generation tolerance comes from a user option rather than a constant.
                    double polygon_tolarence = LcUOption.GetFloat(LcTkPolygonWalkUtility.ToleranceOptionString);
                    bool gen_connected_polygon = false;
                    this.m_min_polygons = new List<TakeoffGeometryPolygon>();
                    this.m_max_polygons = new List<TakeoffGeometryPolygon>();
                    // Holds a boxed bool that the generator may replace through ref; only a boxed
                    // true counts as failure.
                    object failMessage = false;
                    // First pass, with gen_connected_polygon false: fills the min and max polygon
                    // lists and m_line_segs.
                    Takeoff2DMarkupUtility.GeneratePolygonInRect((LcOaViewer)view.Viewer, wpnt_real_min, wpnt_real_max, trace_shortest_path, m_min_polygons, m_max_polygons, m_line_segs, gen_connected_polygon, gen_offset_polygon, polygon_tolarence, ref failMessage);
                    if ((failMessage is bool) && ((bool)failMessage))
                    {
                        // On failure everything is cleared, focus is returned to the viewer after
                        // a delay, and the using block still ends the progress scope.
                        ClearAll();
                        m_delay_window_focus_action = new DelayAction(() => { Takeoff2DMarkupUtility.SetFocusOnViewerWindow(); }, 1);
                        return true;
                    }

                    //Connected Polygon
                    gen_connected_polygon = true;
                    m_min_connected_polygons = new List<TakeoffGeometryPolygon>();
                    m_max_connected_polygons = new List<TakeoffGeometryPolygon>();
                    Takeoff2DMarkupUtility.GeneratePolygonInRect((LcOaViewer)view.Viewer, wpnt_real_min, wpnt_real_max, trace_shortest_path, m_min_connected_polygons, m_max_connected_polygons, new List<TakeoffPickGeometryLineSeg>(), gen_connected_polygon, gen_offset_polygon, polygon_tolarence, ref failMessage);
                    if ((failMessage is bool) && ((bool)failMessage))
                    {
                        ClearAll();
                        m_delay_window_focus_action = new DelayAction(() => { Takeoff2DMarkupUtility.SetFocusOnViewerWindow(); }, 1);
                        return true;
                    }
                }

                // Returns focus to the viewer after a delay once both passes succeed, as in the
                // failure paths.
                m_delay_window_focus_action = new DelayAction(() => { Takeoff2DMarkupUtility.SetFocusOnViewerWindow(); }, 1);

                m_closed_figures = new List<TakeoffGeometryPathFigure>();
                // Closed figures are gathered outside the progress scope, over the same window
                // rectangle and shortest-path flag.
                Takeoff2DMarkupUtility.GetAllClosedFigures((LcOaViewer)view.Viewer, wpnt_real_min, wpnt_real_max, true, trace_shortest_path, m_closed_figures);

                // Dropping the box stops Render from drawing it and makes later drags no-ops until
                // the next press.
                this.m_box_selection = null;
                this.OverlayDirty = true;

                List<AutoPolyMode> usefulModes = GetUsefulModes();
                if (usefulModes.Count > 0)
                {
                    m_window_space_click_point = new Point2D(x, y);
                    m_show_tool_bar = true;
                    // The first useful mode in enum order wins; if the max list is empty but the
                    // min list is not, MaxPoly (index 0) is skipped and MinPoly (index 1) is
                    // chosen.
                    m_auto_poly_mode = usefulModes[0];
                    CreatePreviewMarkups();
                }
                else
                {
                    // No mode produced anything, so the tool returns to its idle state and status
                    // text.
                    ClearAll();
                }
            }

            return false;
        }

        /// <summary>
        /// While the toolbar is shown, hovering over a button previews that mode; the preview is
        /// rebuilt only when the mode actually changes, not on every move.
        /// </summary>
        public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            if (this.m_show_tool_bar)
            {
                Point2D clickPoints = new Point2D(x, y);
                int activeButtonIndex = -1;
                m_float_bar.GetActiveButtonByPoint(view, clickPoints, out activeButtonIndex);
                OverlayDirty = true;
                if (activeButtonIndex >= 0)
                {
                    AutoPolyMode mode = GetAllModes()[activeButtonIndex];
                    if (mode != m_auto_poly_mode)
                    {
                        m_auto_poly_mode = mode;
                        CreatePreviewMarkups();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Stretches the box toward the cursor; does nothing when no box is active, such as after
        /// release.
        /// </summary>
        public override bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            Point2D point = this.WindowToCameraSpace(view, x, y);
            if (this.m_box_selection != null)
            {
                this.m_box_selection.SetSecondPoint(point);
                this.OverlayDirty = true;
            }

            return true;
        }

         public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            // First cancels a box in progress while keeping earlier results; else closes the
            // toolbar and results; else resets and still lets the base class handle the key.
            if (key == 27)
            {
                if (this.m_box_selection != null && this.m_box_selection.Available)
                {
                    this.m_box_selection = null;
                    this.OverlayDirty = true;
                    return true;
                }
                else if (m_show_tool_bar)
                {
                    ClearAll();
                    return true;
                }
                else
                {
                    ClearAll();
                }
            }
            else if (key == 13)
            {
                // Key 13 commits only when there is a non-empty preview; otherwise the base
                // handler gets it.
                if (this.m_preview_markups != null && this.m_preview_markups.Count > 0)
                {
                    CommitPreviewMarkups();
                    ClearAll();
                    return true;
                }
            }
            else if (key == 37 || key == 39)
            {
                if (m_show_tool_bar)
                {
                    //left right
                    List<AutoPolyMode> usefulModes = GetUsefulModes();
                    List<AutoPolyMode> allModes = GetAllModes();
                    int index = allModes.IndexOf(m_auto_poly_mode);
                    // Steps through the other modes in circular order until a useful one is found;
                    // with 5 modes at index 0 and key 37, it tries (0 - 1 + 5) % 5 = 4
                    // (ClosedFigure), then 3, and so on. If no other mode is useful, the mode
                    // stays the same.
                    for (int i = 1; i < allModes.Count; i++)
                    {
                        int newIndex = key == 37 ? (index - i + allModes.Count) % allModes.Count : (index + i + allModes.Count) % allModes.Count;
                        AutoPolyMode mode = allModes[newIndex];
                        if (usefulModes.Contains(mode))
                        {
                            m_auto_poly_mode = mode;
                            break;
                        }
                    }

                    CreatePreviewMarkups();

                    return true;
                }
            }
            else if (key == 38 || key == 40)
            {
                // Keys 38 and 40 flip polygon/polyline output whether or not the toolbar is shown.
                m_gen_polygon = !m_gen_polygon;
                m_preview_markups = BucketToolHandle.SwithPolylinePolygon(m_preview_markups, m_gen_polygon);
                OverlayDirty = true;
                return true;
            }
            else if (46 == key)
            {
                // Key 46 runs a delete-selection command through the markup manager and is always
                // consumed.
                var cmd = new DeleteSelectCommand(this, TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
                cmd.EndCommand(true);
            
                OverlayDirty = true;
                return true;
            }
            
            return base.KeyDown(view, modifier, key, timeOffset);
        }

        /// <summary>
        /// Draws nothing at the HighlightVertex level; otherwise draws the box, then the preview,
        /// then the toolbar on top, then base content.
        /// </summary>
        public override void Render(ITakeoffGraphics graphics)
        {
            if (graphics.RenderLevel == OverlayRenderLevel.HighlightVertex)
            {
                return;
            }

            if (this.m_box_selection != null && this.m_box_selection.Available)
            {
                this.m_box_selection.Render(graphics);
            }

            if (this.m_preview_markups != null)
            {
                Takeoff2DMarkup.Draw(graphics, this.m_preview_markups, true);
            }

            // Render tool bar
            if (m_window_space_click_point != null && m_show_tool_bar)
            {
                List<CanvasButton> buttons = GetCanvasButtons();
                // The highlighted button is the current mode's position in GetAllModes, matching
                // the button order.
                int auto_poly_mode_index = GetAllModes().IndexOf(m_auto_poly_mode);
                m_float_bar.Render(graphics, buttons, auto_poly_mode_index, m_window_space_click_point);
            }

            base.Render(graphics);
        }

        public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
        }

        /// <summary>
        /// Only requests a delayed markup redraw of the active view; the tool's own state is not
        /// cleared here.
        /// </summary>
        public override void EndToolHandle(bool complete)
        {
            Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.Markup);
        }

        public override void RemoveCommand()
        {
        }

        /// <summary>
        /// Reports false while the toolbar is shown and true otherwise.
        /// </summary>
        protected override bool RefreshCanvasForKeyEvents
        {
            get
            {
                if (this.m_show_tool_bar)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Builds one button per enum value in GetValues order, so button i corresponds to
        /// GetAllModes()[i]; a button is enabled only when its mode's result list is non-empty.
        /// </summary>
        private List<CanvasButton> GetCanvasButtons()
        {
            List<CanvasButton> buttons = new List<CanvasButton>();

            var modes = System.Enum.GetValues(typeof(AutoPolyMode));
            foreach (AutoPolyMode mode in modes)
            {
                CanvasButton btn = new CanvasButton();
                btn.IsEnabled = IsAutoPolyModeUseful(mode);
                btn.ButtonImage = GetButtonImageName(mode, true);
                btn.ButtonDisableImage = GetButtonImageName(mode, false);
                buttons.Add(btn);
            }

            return buttons;
        }

        /// <summary>
        /// Image names use the enum value plus one: MinPoly (1) gives "autopolybar_2.png" enabled
        /// and "autopolybar_2_disable.png" disabled.
        /// </summary>
        private string GetButtonImageName(AutoPolyMode mode, bool enabled)
        {
            return string.Format("autopolybar_{0}{1}.png", (int)mode + 1, enabled ? "" : "_disable");
        }

        /// <summary>
        /// Does nothing for a null or empty preview; it does not clear state, so callers follow it
        /// with ClearAll.
        /// </summary>
        public void CommitPreviewMarkups()
        {
            if (m_preview_markups != null && m_preview_markups.Count > 0)
            {
                AutoPolyCommand cmd = new AutoPolyCommand(this, TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
                cmd.CreateMarkups(m_preview_markups, Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Polygon_By_Auto_Poly_Tool"));
                OverlayDirty = true;
            }
        }

        /// <summary>
        /// Resets everything tied to one selection and posts the idle status text; m_gen_polygon
        /// and the float bar are kept.
        /// </summary>
        public void ClearAll()
        {
            m_box_selection = null;
            m_auto_poly_mode = AutoPolyMode.MaxPoly;

            m_preview_markups = null;

            m_min_polygons = null;
            m_max_polygons = null;

            m_min_connected_polygons = null;
            m_max_connected_polygons = null;

            m_closed_figures = null;

            m_line_segs = null;
            m_show_tool_bar = false;
            m_window_space_click_point = null;
            m_shift_pressed_while_mouse_down = false;

            string helpText = Application.Resources.TryGetString("TakeoffPlugin_Auto_Poly_Status");
            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(helpText));

            OverlayDirty = true;
        }

        /// <summary>
        /// Enum.GetValues returns values sorted by their numeric value, which here is also
        /// declaration order, so list positions match the button indices.
        /// </summary>
        public List<AutoPolyMode> GetAllModes()
        {
            List<AutoPolyMode> all = new List<AutoPolyMode>();
            var modes = System.Enum.GetValues(typeof(AutoPolyMode));
            foreach (AutoPolyMode m in modes)
            {
                all.Add(m);
            }

            return all;
        }

        /// <summary>
        /// Same order as GetAllModes, filtered to modes whose result lists hold something.
        /// </summary>
        public List<AutoPolyMode> GetUsefulModes()
        {
            List<AutoPolyMode> usefulModes = new List<AutoPolyMode>();
            var modes = System.Enum.GetValues(typeof(AutoPolyMode));
            foreach (AutoPolyMode m in modes)
            {
                if(IsAutoPolyModeUseful(m))
                {
                    usefulModes.Add(m);
                }
            }

            return usefulModes;
        }

        /// <summary>
        /// A mode is useful only when its backing list exists and has at least one entry.
        /// </summary>
        public bool IsAutoPolyModeUseful(AutoPolyMode mode)
        {
            switch (mode)
            {
                case AutoPolyMode.MinPoly:
                    {
                        return m_min_polygons != null && m_min_polygons.Count > 0;
                    }
                case AutoPolyMode.MaxPoly:
                    {
                        return m_max_polygons != null && m_max_polygons.Count > 0;
                    }
                case AutoPolyMode.MinConnectedPoly:
                    {
                        return m_min_connected_polygons != null && m_min_connected_polygons.Count > 0;
                    }
                case AutoPolyMode.MaxConnectedPoly:
                    {
                        return m_max_connected_polygons != null && m_max_connected_polygons.Count > 0;
                    }
                case AutoPolyMode.ClosedFigure:
                    {
                        return m_closed_figures != null && m_closed_figures.Count > 0;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Always replaces the preview list, even when the current mode has no data, and refreshes
        /// the status bar with the preview count.
        /// </summary>
        public void CreatePreviewMarkups()
        {
            m_preview_markups = new List<Takeoff2DMarkup>();

            switch (m_auto_poly_mode)
            {
                case AutoPolyMode.MinPoly:
                    {
                        for (int i = 0; m_min_polygons != null && i < m_min_polygons.Count; i++)
                        {
                            TakeoffGeometryPolygon polygon = m_min_polygons[i];
                            // Each polygon's vertices become markups in the current
                            // polygon/polyline form.
                            m_preview_markups.AddRange(BucketToolHandle.GetMarkupsFromPoints(m_gen_polygon, polygon.Points, true, true));
                        }
                        break;
                    }
                case AutoPolyMode.MaxPoly:
                    {
                        for (int i = 0; m_max_polygons != null && i < m_max_polygons.Count; i++)
                        {
                            TakeoffGeometryPolygon polygon = m_max_polygons[i];
                            m_preview_markups.AddRange(BucketToolHandle.GetMarkupsFromPoints(m_gen_polygon, polygon.Points, true, true));
                        }
                        break;
                    }

                case AutoPolyMode.MinConnectedPoly:
                    {
                        for (int i = 0; m_min_connected_polygons != null && i < m_min_connected_polygons.Count; i++)
                        {
                            TakeoffGeometryPolygon polygon = m_min_connected_polygons[i];
                            m_preview_markups.AddRange(BucketToolHandle.GetMarkupsFromPoints(m_gen_polygon, polygon.Points, true, true));
                        }
                        break;
                    }
                case AutoPolyMode.MaxConnectedPoly:
                    {
                        for (int i = 0; m_max_connected_polygons != null && i < m_max_connected_polygons.Count; i++)
                        {
                            TakeoffGeometryPolygon polygon = m_max_connected_polygons[i];
                            m_preview_markups.AddRange(BucketToolHandle.GetMarkupsFromPoints(m_gen_polygon, polygon.Points, true, true));
                        }
                        break;
                    }
                case AutoPolyMode.ClosedFigure:
                    {
                        for (int i = 0; m_closed_figures != null && i < m_closed_figures.Count; i++)
                        {
                            TakeoffGeometryPathFigure figure = m_closed_figures[i];
                            // Flattens a figure's segments into one vertex list, dropping points
                            // shared by consecutive segments and the closing repeat of the first
                            // point; for example, segments [A,B], [B,C], [C,A] give A, B, C.
                            List<Point2D> points = new List<Point2D>();
                            int segs_count = figure.Segments.Count;
                            Point2D preAddedPoint = null; 
                            for (int j = 0; j < segs_count; j++)
                            {
                                TakeoffGeometrySegment seg = figure.Segments[j];
                                int points_count = seg.Points.Count;
                                for (int k = 0; k < points_count; k++)
                                {
                                    Point2D point = seg.Points[k];
                                    // Skips a point equal to the last one added, such as the start
                                    // of a segment that repeats the previous segment's end.
                                    if (point.Equals(preAddedPoint))
                                    {
                                        continue;
                                    }

                                    //remove last duplicated vertex
                                    if (j == segs_count - 1 && k == points_count - 1 && points.Count > 0 && point.Equals(points[0]))
                                    {
                                        continue;
                                    }

                                    points.Add(point);
                                    preAddedPoint = point;
                                }
                            }
                            m_preview_markups.AddRange(BucketToolHandle.GetMarkupsFromPoints(m_gen_polygon, points, true, true));
                        }
                        break;
                    }
                default:
                    break;
            }

            // Stays empty when there is no preview, so the status text then gets no count;
            // otherwise the count is formatted into its own resource string first, then inserted
            // into the previewing text.
            string markupNums = "";
            if (m_preview_markups != null && m_preview_markups.Count > 0)
            {
                markupNums = string.Format(Application.Resources.TryGetString("TakeoffPlugin_Preview_Markup_Nums"), m_preview_markups.Count);
            }
            string helpText = string.Format(Application.Resources.TryGetString("TakeoffPlugin_Auto_Poly_Previewing_Status"), markupNums);
            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(helpText));
        }
    }
}
