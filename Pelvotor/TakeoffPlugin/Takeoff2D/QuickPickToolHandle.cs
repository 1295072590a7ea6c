/*
 * Lets the user turn existing drawing geometry into takeoff markups by pointing at it. While the
 * cursor moves, PickGeometry gathers path figures near it, GetClosest finds the nearest two-point
 * piece, and CreateMarkups builds previews at the current PickGeometryLevel. A left click over a
 * non-empty preview freezes it and shows a floating button bar at the click point. Hovering or
 * clicking the bar's buttons, or pressing the arrow keys, switches the level among those
 * GetUsefulPickLevels allows. A right click, Enter or a committing bar click passes the previews
 * to an AutoPolyCommand, and ClearAll then resets the fields so picking resumes on the next move.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
    public class QuickPickToolHandle : Takeoff2DToolHandle
    {
        private const int m_bar_x_offset = 10;
        private const int m_bar_y_offset = 10;
        /// <summary>
        /// Ordered from the smallest pick to the largest. The integer values double as button
        /// indexes on the float bar and, plus one, as the number in each button image name.
        /// </summary>
        public enum PickGeometryLevel
        {
            Line = 0,
            Segment = 1,
            Figure = 2,
            All = 3
        }
        /// <summary>
        /// Draws the level buttons and hit-tests them; the button index it reports is used as an
        /// index into GetAllPickLevels().
        /// </summary>
        private TakeoffFloatBarRender m_float_bar = new TakeoffFloatBarRender(m_bar_x_offset, m_bar_y_offset);
        /// <summary>
        /// Window-space position of the click that opened the bar. ClearAll sets it to null, and
        /// Render checks it before drawing the bar.
        /// </summary>
        private Point2D m_window_space_click_point;
        /// <summary>
        /// True while the preview is frozen and the bar is shown. Mouse moves then only hover the
        /// buttons instead of re-picking, and MouseLeave keeps the preview.
        /// </summary>
        private bool m_show_tool_bar;
        /// <summary>
        /// Geometry picked around the cursor, or null when the pick found nothing.
        /// </summary>
        private TakeoffPickGeometryResult m_pick_geometry_result;
        private PickGeometryLevel m_pick_level;
        /// <summary>
        /// Markups being previewed and later committed. ClearAll and MouseLeave set it to null, and
        /// it is empty when CreateMarkups finds no valid level.
        /// </summary>
        private List<Takeoff2DMarkup> m_preview_markups;
        /// <summary>
        /// Index of the closest figure, segment and first point of the closest point pair in
        /// m_pick_geometry_result, with -1 meaning no hit. The distance below is kept squared, so
        /// no square root is needed for comparisons.
        /// </summary>
        private int m_closest_figure_index = -1;
        private int m_closest_segment_index = -1;
        private int m_closest_point_index = -1;
        private double m_closest_squre_dist = double.PositiveInfinity;

        public QuickPickToolHandle(MarkupToolMode mode) : base(mode) { }

        public override Cursor GetCursor(View view, KeyModifiers modifier)
        {
            return Cursor.Cross;
        }

        /// <summary>
        /// The left button freezes the preview or, with the bar shown, chooses a level or re-picks.
        /// The right button commits any previews. Other buttons are left unhandled.
        /// </summary>
        public override bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            if (button == 1)
            {
                // An Alt-click is consumed without picking or committing anything.
                if (modifiers.HasFlag(KeyModifiers.AltKeyIsDown)) return true;
                var point = new Point2D(x, y);
                if (m_show_tool_bar)
                {
                    int active_index = -1;
                    var check_point = m_float_bar.GetActiveButtonByPoint(view, point, out active_index);
                    // A click on a bar button selects its level and rebuilds the previews with the
                    // count shown in the status bar. When GetActiveButtonByPoint also returns
                    // true, the previews are committed at once.
                    if (active_index >= 0)
                    {
                        m_pick_level = GetAllPickLevels()[active_index];
                        CreateMarkups(true);
                        if (check_point) CommitMarkups();
                        OverlayDirty = true;
                        return true;
                    }
                    // A click off the bar discards the frozen preview and picks again at the click
                    // point. If that new pick yields previews, the check below reopens the bar
                    // there straight away.
                    ClearAll();
                    var intersect = new List<Point2D>();
                    m_pick_geometry_result = Takeoff2DMarkupUtility.PickGeometry(view.Viewer, x, y, Takeoff2DDrawOptions.instance.SnapToleranceSize * 2, intersect);
                    if (m_pick_geometry_result != null)
                    {
                        GetClosest(view);
                        m_pick_level = PickGeometryLevel.Line;
                    }
                    CreateMarkups(false);
                    if (m_pick_geometry_result != null) UpdateNotificationTooltipToPreviewStatus();
                }
                // Reached both on a first click and after a re-pick; a null or empty preview
                // leaves the bar hidden.
                if (m_preview_markups!=null && m_preview_markups.Count>0)
                {
                    m_window_space_click_point = new Point2D(x, y);
                    m_show_tool_bar = true;
                    // Clears any existing markup selection while the preview is frozen.
                    VM.TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.ClearSelection();
                    UpdateNotificationTooltipToPreviewStatus();
                }
                OverlayDirty = true;
                return true;
            }
            else if (button == 3)
            {
                // A right click commits without needing the bar, and it is consumed even when
                // nothing is previewed.
                if (m_preview_markups != null && m_preview_markups.Count > 0)
                {
                    CommitMarkups();
                    OverlayDirty = true;
                }
                return true;
            }
            return false;
        }

        public override bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            return false;
        }

        /// <summary>
        /// Without the bar, each move discards the previous closest hit, re-picks around the cursor
        /// and, on a hit, resets the level to Line.
        /// </summary>
        public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            Point2D current_point = new Point2D(x, y);
            // While the bar is shown, hovering a button previews its level immediately. Markups
            // are rebuilt only when the level actually changes, and the move is consumed even off
            // the bar.
            if (m_show_tool_bar)
            {
                int active_index = -1;
                var check_point = m_float_bar.GetActiveButtonByPoint(view, current_point, out active_index);
                if (active_index >= 0 )
                {
                    var level = GetAllPickLevels()[active_index];
                    if(level != m_pick_level)
                    {
                        m_pick_level = level;
                        CreateMarkups(true);
                        OverlayDirty = true;
                    }
                }
                return true;
            }
            ClearClosest();
            var intersect = new List<Point2D>();
            // The pick radius is twice the snap tolerance size.
            m_pick_geometry_result = Takeoff2DMarkupUtility.PickGeometry(view.Viewer, x, y, Takeoff2DDrawOptions.instance.SnapToleranceSize * 2, intersect);
            if (m_pick_geometry_result != null)
            {
                GetClosest(view);
                m_pick_level = PickGeometryLevel.Line;
            }
            CreateMarkups(false);
            OverlayDirty = true;

            return true;
        }

        public override bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            return true;
        }

        /// <summary>
        /// With the bar shown, the frozen preview survives leaving the view and the event is left
        /// unhandled; otherwise the hover preview is dropped.
        /// </summary>
        public override bool MouseLeave(View view, double timeOffset)
        {
            if (m_show_tool_bar)
            {
                return false;
            }
            m_preview_markups = null;
            OverlayDirty = true;

            return base.MouseLeave(view, timeOffset);
        }

        /// <summary>
        /// Keys are Windows virtual-key codes: 27 is Escape, 13 is Enter, and 37 and 39 are the
        /// left and right arrows.
        /// </summary>
        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            // Escape resets the tool in both branches, but it consumes the key only when the bar
            // was shown; otherwise the base handler also sees it.
            if (key == 27)
            {
                if (m_show_tool_bar)
                {
                    ClearAll();
                    OverlayDirty = true;

                    return true;
                }
                else
                {
                    ClearAll();
                    OverlayDirty = true;
                }
            }
            else if (key == 13 && m_preview_markups != null && m_preview_markups.Count > 0)
            {
                CommitMarkups();
                OverlayDirty = true;
                return true;
            }
            else if (key == 37 || key == 39)
            {
                if (m_show_tool_bar)
                {
                    // The arrows step through the four levels cyclically, skipping any level not
                    // in GetUsefulPickLevels. If no other level qualifies, the level stays the
                    // same, though the previews are still rebuilt.
                    var useful_levels = GetUsefulPickLevels();
                    var levels = GetAllPickLevels();
                    int cur_idx = levels.IndexOf(m_pick_level);
                    for (int idx = 1; idx < levels.Count; idx++)
                    {
                        int target_idx = 0;
                        if (key == 37)
                        {
                            // Adding levels.Count keeps the dividend non-negative. With Line
                            // current and left pressed, idx 1 gives (0-1+4)%4 = 3, which is All.
                            // If All isn't useful, idx 2 gives 2, which is Figure.
                            target_idx = (cur_idx - idx + levels.Count) % levels.Count;
                        }
                        else
                        {
                            target_idx = (cur_idx + idx + levels.Count) % levels.Count;
                        }
                        var target_level = levels[target_idx];
                        if (useful_levels.Contains(target_level))
                        {
                            m_pick_level = target_level;
                            break;
                        }
                    }
                    CreateMarkups(true);
                    OverlayDirty = true;

                    return true;
                }
            }
            else if (key == (ushort)System.Windows.Forms.Keys.Delete)
            {
                // Delete runs a delete command on the markup manager's selection immediately,
                // whatever the preview state.
                var command = new DeleteSelectCommand(this, VM.TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
                command.EndCommand(true);
                return true;
            }
            return base.KeyDown(view, modifier, key, timeOffset);
        }

        public override void Render(ITakeoffGraphics graphics)
        {
            // Nothing is drawn in the vertex highlight pass, not even the base overlay.
            if (graphics.RenderLevel == OverlayRenderLevel.HighlightVertex) return;
            if (m_preview_markups != null)
            {
                Takeoff2DMarkup.Draw(graphics, m_preview_markups, true);
            }
            if (m_window_space_click_point != null && m_show_tool_bar)
            {
                var canvas_buttons = GetCanvasButtons();
                // This works as the button index because GetCanvasButtons builds one button per
                // enum value in the same order.
                int active_index = GetAllPickLevels().IndexOf(m_pick_level);
                m_float_bar.Render(graphics, canvas_buttons, active_index, m_window_space_click_point);
            }
            base.Render(graphics);
        }
        public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(Takeoff2DMarkupRecieveDatabaseChangeEventArgs args) {}

        /// <summary>
        /// Only requests an overlay redraw; the preview and bar fields are left as they are.
        /// </summary>
        public override void EndToolHandle(bool complete)
        {
            Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
        }

        public override void RemoveCommand() { }

        public bool IsEditing => false;
        /// <summary>
        /// Key events don't ask for a canvas refresh while the bar is shown.
        /// </summary>
        protected override bool RefreshCanvasForKeyEvents
        {
            get
            {
                if(m_show_tool_bar) return false;
                return true;
            }
        }

        /// <summary>
        /// All four buttons are always built so their indexes stay aligned with the enum. Levels
        /// that aren't useful for the current pick are only disabled, not omitted.
        /// </summary>
        private List<CanvasButton> GetCanvasButtons()
        {
            var useful_levels = GetUsefulPickLevels();
            var buttons = new List<CanvasButton>();
            foreach (PickGeometryLevel level in Enum.GetValues(typeof(PickGeometryLevel)))
            {
                var button = new CanvasButton();
                button.IsEnabled = useful_levels.Contains(level);
                button.ButtonImage = GetButtonImageName(level, true);
                button.ButtonDisableImage = GetButtonImageName(level, false);
                buttons.Add(button);
            }
            return buttons;
        }
        /// <summary>
        /// Level Line gives quickpickbar_1.png when enabled and quickpickbar_1_disable.png when
        /// not.
        /// </summary>
        private string GetButtonImageName(PickGeometryLevel level, bool enabled)
        {
            return string.Format("quickpickbar_{0}{1}.png", ((int)level) + 1, enabled ? "" : "_disable");
        }

        /// <summary>
        /// Resets only the closest-hit search; the picked geometry and the preview are kept.
        /// </summary>
        public void ClearClosest()
        {
            m_closest_figure_index = -1;
            m_closest_segment_index = -1;
            m_closest_point_index = -1;
            m_closest_squre_dist = double.PositiveInfinity;
        }
        /// <summary>
        /// Returns the tool to its idle hover state and restores the tool's default status bar
        /// text.
        /// </summary>
        public void ClearAll()
        {
            ClearClosest();
            m_window_space_click_point = null;
            m_show_tool_bar = false;
            m_pick_geometry_result = null;
            m_pick_level = PickGeometryLevel.Line;
            m_preview_markups = null;

            string status_text = Application.Resources.TryGetString("TakeoffPlugin_Quick_Pick_Status");
            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(status_text));
        }

        /// <summary>
        /// Uses the viewer's current cursor position rather than the event coordinates, so on a
        /// click it measures from wherever the cursor is when this runs.
        /// </summary>
        public void GetClosest(View view)
        {
            ClearClosest();
            int csX = 0, csY = 0;
            view.Viewer.GetCursorPos(ref csX, ref csY);
            Point2D currentPoint = WindowToCameraSpace(view, csX, csY);
            for (int figure_idx = 0; figure_idx < m_pick_geometry_result.PathFigures.Count; ++figure_idx)
            {
                TakeoffGeometryPathFigure figure = m_pick_geometry_result.PathFigures[figure_idx];
                for (int seg_idx = 0; seg_idx < figure.Segments.Count; ++seg_idx)
                {
                    TakeoffGeometrySegment seg = figure.Segments[seg_idx];

                    // A line strip treats each consecutive pair of points as a line, so n points
                    // give n-1 candidates. Other figures use disjoint pairs (0,1), (2,3) and so
                    // on. Either way the stored point index is the pair's first point, and
                    // CreateMarkups relies on this when it reads index+1.
                    if (figure.IsLineStrip)
                    {
                        for (int point_idx = 0; point_idx < seg.Points.Count - 1; ++point_idx)
                        {
                            Point2D startPoint = seg.Points[point_idx];
                            Point2D endPoint = seg.Points[point_idx + 1];
                            HitTestResult result = Takeoff2DAlg.PointToSegmentNearestPoint(currentPoint, startPoint, endPoint);
                            double squre_dist = Takeoff2DAlg.SquareDistance(result.Position, currentPoint);
                            // The strict comparison keeps the first pair found when distances tie.
                            if(squre_dist < m_closest_squre_dist)
                            {
                                m_closest_figure_index = figure_idx;
                                m_closest_segment_index = seg_idx;
                                m_closest_point_index = point_idx;
                                m_closest_squre_dist = squre_dist;
                            }
                        }
                    }
                    else
                    {
                        for (int point_idx = 0; point_idx < seg.Points.Count - 1; point_idx += 2)
                        {
                            Point2D startPoint = seg.Points[point_idx];
                            Point2D endPoint = seg.Points[point_idx + 1];
                            HitTestResult result = Takeoff2DAlg.PointToSegmentNearestPoint(currentPoint, startPoint, endPoint);
                            double squre_dist = Takeoff2DAlg.SquareDistance(result.Position, currentPoint);
                            if (squre_dist < m_closest_squre_dist)
                            {
                                m_closest_figure_index = figure_idx;
                                m_closest_segment_index = seg_idx;
                                m_closest_point_index = point_idx;
                                m_closest_squre_dist = squre_dist;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns every enum value in declaration order, so each list index equals that value's
        /// integer.
        /// </summary>
        public List<PickGeometryLevel> GetAllPickLevels()
        {
            List<PickGeometryLevel> levels = new List<PickGeometryLevel>();
            foreach (PickGeometryLevel level in Enum.GetValues(typeof(PickGeometryLevel)))
            {
                levels.Add(level);
            }
            return levels;
        }

        /// <summary>
        /// Returns an empty list when there is no pick or no closest hit. Otherwise Line is always
        /// included, and a larger level is added only when it would select more than the level
        /// below.
        /// </summary>
        private List<PickGeometryLevel> GetUsefulPickLevels()
        {
            List<PickGeometryLevel> result_levels = new List<PickGeometryLevel>();
            // Incrementing the enum past All yields 4, which ends the loop.
            for (PickGeometryLevel level = PickGeometryLevel.Line; level <= PickGeometryLevel.All; ++level)
            {
                if (m_pick_geometry_result == null || m_closest_figure_index==-1 || m_closest_segment_index==-1 || m_closest_point_index==-1)
                {
                    break;
                }
                // Segment is offered only for line strips whose closest segment has more than two
                // points; with exactly two, it would match the Line pick.
                if (level == PickGeometryLevel.Segment)
                {
                    if (m_pick_geometry_result.PathFigures[m_closest_figure_index].IsLineStrip == false)
                    {
                        continue;
                    }
                    if (m_pick_geometry_result.PathFigures[m_closest_figure_index].Segments[m_closest_segment_index].Points.Count == 2)
                    {
                        continue;
                    }
                }
                else if (level == PickGeometryLevel.Figure)
                {
                    // Figure is offered only for line strips with more than one segment.
                    if (m_pick_geometry_result.PathFigures[m_closest_figure_index].IsLineStrip == false)
                    {
                        continue;
                    }
                    if (m_pick_geometry_result.PathFigures[m_closest_figure_index].Segments.Count == 1)
                    {
                        continue;
                    }
                }
                else if (level == PickGeometryLevel.All)
                {
                    // All is offered only when the pick found more than one figure.
                    if (m_pick_geometry_result.PathFigures.Count == 1)
                    {
                        continue;
                    }
                }
                result_levels.Add(level);
            }

            return result_levels;
        }
        /// <summary>
        /// Always replaces the preview list, leaving it empty when the current level isn't useful
        /// for the pick. A level chosen by hover, click or arrow key therefore never previews stale
        /// geometry.
        /// </summary>
        public void CreateMarkups(bool show_markup_num_in_notification_bar)
        {
            m_preview_markups = new List<Takeoff2DMarkup>();
            var levels = GetUsefulPickLevels();
            if (levels.Contains(m_pick_level) && m_pick_geometry_result != null && m_closest_figure_index != -1 && m_closest_segment_index != -1 && m_closest_point_index != -1)
            {
                if (m_pick_level == PickGeometryLevel.Line)
                {
                    // Line builds a single two-point line markup from the closest point pair.
                    var figure = m_pick_geometry_result.PathFigures[m_closest_figure_index];
                    var seg = figure.Segments[m_closest_segment_index];
                    var start_point = seg.Points[m_closest_point_index];
                    var end_point = seg.Points[m_closest_point_index+1];
                    var line = new TakeoffPolylineMarkup(-1);
                    line.AddPoint(start_point);
                    line.AddPoint(end_point);
                    line.SetType(MarkupType.Line);

                    m_preview_markups.Add(line);
                }
                else if (m_pick_level == PickGeometryLevel.Segment)
                {
                    var figure = m_pick_geometry_result.PathFigures[m_closest_figure_index];
                    // Fill is requested exactly when the figure is a line strip; Figure and All
                    // use the same rule.
                    var isFill = figure.IsLineStrip;
                    var seg = figure.Segments[m_closest_segment_index];
                    var points = new List<Point2D>(seg.Points);
                    m_preview_markups.AddRange(BucketToolHandle.GetMarkupsFromPoints(false,points, isFill, false));
                }
                else if (m_pick_level == PickGeometryLevel.Figure)
                {
                    var figure = m_pick_geometry_result.PathFigures[m_closest_figure_index];
                    var isFill = figure.IsLineStrip;
                    var points = new List<Point2D>();
                    // The points of every segment are concatenated into one list before
                    // conversion.
                    for (int idx = 0; idx < figure.Segments.Count; ++idx)
                    {
                        points.AddRange(figure.Segments[idx].Points);
                    }
                    m_preview_markups.AddRange(BucketToolHandle.GetMarkupsFromPoints(false, points, isFill, false));
                }
                else if (m_pick_level == PickGeometryLevel.All)
                {
                    // All converts each segment of every figure on its own, so it can yield many
                    // markups.
                    for (int idx = 0; idx < m_pick_geometry_result.PathFigures.Count; ++idx)
                    {
                        var figure = m_pick_geometry_result.PathFigures[idx];
                        var isFill = figure.IsLineStrip;
                        for (int seg_idx = 0; seg_idx < figure.Segments.Count; ++seg_idx)
                        {
                            var points = new List<Point2D>(figure.Segments[seg_idx].Points);
                            m_preview_markups.AddRange(BucketToolHandle.GetMarkupsFromPoints(false, points, isFill, false));
                        }
                    }
                }
            }

            if (show_markup_num_in_notification_bar)
            {
                UpdateNotificationTooltipToPreviewStatus();
            }
        }

        /// <summary>
        /// Formats the preview count into one resource string, then embeds that in the previewing
        /// status. With no previews, the count part is empty.
        /// </summary>
        void UpdateNotificationTooltipToPreviewStatus()
        {
            string preview_text = "";
            if (m_preview_markups != null && m_preview_markups.Count > 0)
            {
                preview_text = string.Format(Application.Resources.TryGetString("TakeoffPlugin_Preview_Markup_Nums"),m_preview_markups.Count);
            }
            var displayText = string.Format(Application.Resources.TryGetString("TakeoffPlugin_Quick_Pick_Previewing_Status"),preview_text);
            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this,new Takeoff2DMarkupAddTextToStatusBarEventArgs(displayText));
        }
        /// <summary>
        /// Hands all previews to one AutoPolyCommand under the quick-pick description string, then
        /// resets the tool so the next move starts a fresh pick.
        /// </summary>
        void CommitMarkups()
        {
            if (m_preview_markups==null || m_preview_markups.Count <= 0) return;
            var command = new AutoPolyCommand(this, VM.TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
            command.CreateMarkups(m_preview_markups, Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Polygon_By_Quick_Pick_Tool"));
            ClearAll();
        }
    }
}
