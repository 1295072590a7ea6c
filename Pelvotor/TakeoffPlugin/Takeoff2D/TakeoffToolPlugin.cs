/*
 * Implements a 2D takeoff tool for the host viewer, along with the geometry helpers and shared
 * drawing settings its markup handles use. TakeoffToolPlugin keeps one active Takeoff2DToolHandle,
 * chosen by SetMarkupMode, and passes mouse, key and context-menu events to it. Before each of
 * these it refreshes the shared Takeoff2DDrawOptions.instance, so that pixel-based tolerances
 * match the view's current zoom. Takeoff2DAlg does hit testing, snapping, length and area math in
 * drawing units and reports hits as HitTestResult objects. PointOnPolyline reads the segment
 * tolerance that Initialize computes, so Initialize has to run before its results mean anything.
 * Point2DExtension supplies the vector arithmetic these routines share.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using LcUOption = Autodesk.Pelvotor.Api.Interop.LcUOption;
    using View = Autodesk.Pelvotor.Api.View;
    #region Takeoff2D Plugins

    /// <summary>
    /// The id passed to FindPlugin elsewhere is this name joined to the developer id with a dot,
    /// "Takeoff2DTool.Pelvotor", so renaming either part breaks that lookup.
    /// </summary>
    [Plugin("Takeoff2DTool", "Pelvotor",
        DisplayName = "TakeoffTool")]
    [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    public class TakeoffToolPlugin : ToolPlugin
    {
        #region overrider

        /// <summary>
        /// Looks the tool up by its fixed plugin id and returns it as a TakeoffToolPlugin, or null
        /// when the loaded plugin is some other type.
        /// </summary>
        public static TakeoffToolPlugin GetTakeoffToolPlugin()
        {
            var toolPluginRecord = Pelvotor.Api.Application.Plugins.FindPlugin(
                "Takeoff2DTool.Pelvotor") as ToolPluginRecord;
            // This asks the record to load the plugin, whereas GetCurrentDocumentToolPlugin only
            // reads LoadedPlugin from its record.
            var toolPlugin = toolPluginRecord.LoadPlugin();
            return toolPlugin as TakeoffToolPlugin;
        }

        /// <summary>
        /// Returns the plugin behind the main document's active custom tool. It returns null when a
        /// built-in tool is active, when the custom id is null or empty, or when the id does not
        /// resolve to a ToolPluginRecord.
        /// </summary>
        public static ToolPlugin GetCurrentDocumentToolPlugin()
        {
            if (Pelvotor.Api.Application.MainDocument.Tool.Value == Pelvotor.Api.Tool.CustomToolPlugin)
            {
                var toolPluginId = Pelvotor.Api.Application.MainDocument.Tool.CustomToolPluginId;
                if (!string.IsNullOrEmpty(toolPluginId))
                {
                    var toolPluginRecord = Pelvotor.Api.Application.Plugins.FindPlugin(
                        toolPluginId) as ToolPluginRecord;
                    if (toolPluginRecord != null)
                    {
                        return toolPluginRecord.LoadedPlugin;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Switches the active handle to the one for mode and then posts that mode's status text.
        /// Asking for the mode that is already current returns at once, so the handle is not
        /// restarted, complete is ignored and no status text is raised.
        /// </summary>
        public void SetMarkupMode(MarkupToolMode mode, bool complete = false, SwitchToolReason switchReason = SwitchToolReason.Others)
        {
            if (mode == m_current_model)
            {
                return;
            }
            // The old handle is exited before the new one is fetched, so two handles are never
            // live together. The complete flag is passed through to ExitHandle.
            if (m_tool_handle != null)
            {
                m_tool_handle.ExitHandle(complete);
                m_tool_handle = null;
                m_current_model = MarkupToolMode.None;
            }
            // The factory may return null for a mode. The mode is still recorded below, which
            // leaves the plugin in that mode with no handle, so events and cursor fall back to
            // their defaults.
            m_tool_handle = Takeoff2DToolHandle.GetTakeoffToolHandle(mode);
            if (m_tool_handle != null)
            {
                m_tool_handle.BeginToolHandle(switchReason);
            }
            m_current_model = mode;

            // Each drawing mode maps to its own resource key. Measure and any mode not listed
            // raise the event with an empty string.
            string strText = string.Empty;
            switch (mode)
            {
                case MarkupToolMode.Select:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Selection_Status");
                    break;
                case MarkupToolMode.PolyLine:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Linear_Status");
                    break;
                case MarkupToolMode.RectPolyLine:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Linear_Rectangle_Status");
                    break;
                case MarkupToolMode.Polygon:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Area_Status");
                    break;
                case MarkupToolMode.RectPolygon:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Area_Rectangle_Status");
                    break;
                case MarkupToolMode.PolygonBackout:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Backout_Status");
                    break;
                case MarkupToolMode.RectPolygonBackout:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Backout_Rectangle_Status");
                    break;
                case MarkupToolMode.AddVertex:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Add_Vertex_Status");
                    break;
                case MarkupToolMode.Erase:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Erase_Status");
                    break;
                case MarkupToolMode.Count:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Count_Status");
                    break;
                case MarkupToolMode.QuickPick:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Quick_Pick_Status");
                    break;
                case MarkupToolMode.Bucket:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Bucket_Status");
                    break;
                case MarkupToolMode.AutoPoly:
                    strText = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Auto_Poly_Status");
                    break;
                case MarkupToolMode.Measure:
                default:
                    strText = string.Empty;
                    break;
            }

            // The event is raised on every actual mode change, including when the text is empty.
            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(
                this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(strText));
        }

        public MarkupToolMode GetMarkupMode()
        {
            return m_current_model;
        }

        public Takeoff2DToolHandle GetToolHandle()
        {
            return m_tool_handle;
        }

        /// <summary>
        /// Defers to the active handle only while it is enabled; otherwise the arrow cursor is
        /// shown.
        /// </summary>
        public override Cursor GetCursor(View view, KeyModifiers modifier)
        {
            if (m_tool_handle != null && m_tool_handle.IsEnabled)
            {
                return m_tool_handle.GetCursor(view, modifier);
            }

            return Cursor.Arrow;
        }

        /// <summary>
        /// Handle the tool event.
        /// </summary>
        /// <param name="func"> the tool event function.
        /// Its input Takeoff2DToolHandle is the handle that
        /// is currently active
        /// </param>
        /// <returns></returns>
        private bool HandleToolEvent(Pelvotor.Api.View view,
            Func<Takeoff2DToolHandle, bool> func)
        {
            // With no handle, or a disabled one, the event goes unprocessed and false is returned,
            // so the host sees it as unhandled.
            if (m_tool_handle != null && m_tool_handle.IsEnabled)
            {
                var handled = func(m_tool_handle);

                // A handle sets OverlayDirty while processing the event. This turns that flag into
                // one delayed overlay redraw and then clears it, so the next event does not ask
                // for the same redraw again.
                if (m_tool_handle.OverlayDirty)
                {
                    view.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
                    m_tool_handle.OverlayDirty = false;
                }
                return handled;
            }

            return false;
        }

        /// <summary>
        /// Each input override first calls Initialize for this view so the handle's hit tests use
        /// tolerances scaled to the current pixel size, then forwards the event through
        /// HandleToolEvent.
        /// </summary>
        public override bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view,
                t => t.MouseDown(view, modifiers, button, x, y, timeOffset));
        }

        public override bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view,
                t => t.MouseUp(view, modifiers, button, x, y, timeOffset));
        }

        public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view,
                t => t.MouseMove(view, modifiers, x, y, timeOffset));
        }

        public override bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view,
                t => t.MouseDrag(view, modifiers, x, y, timeOffset));
        }

        public override bool MouseLeave(View view, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view,
                t => t.MouseLeave(view, timeOffset));
        }

        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view,
                t => t.KeyDown(view, modifier, key, timeOffset));
        }

        public override bool KeyUp(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view,
                t => t.KeyUp(view, modifier, key, timeOffset));
        }

        public override bool ContextMenu(View view, int x, int y)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view,
                t => t.ContextMenu(view, x, y));
        }

        /// <summary>
        /// All tool drawing happens here in the overlay; Render below draws nothing. The handle is
        /// rendered twice: once in the default overlay context, and once through a
        /// HighlightVertex-level graphics object.
        /// </summary>
        public override void OverlayRender(View view, Autodesk.Pelvotor.Api.Graphics graphics)
        {
            // Initialize runs after this wrapper is built but before any drawing, so sizes used by
            // the handle's Render come from the current view.
            ITakeoffGraphics takeoffGraphics = new TakeoffGraphics(graphics, view);
            Takeoff2DDrawOptions.instance.Initialize(view);
            if (m_tool_handle != null)
            {
                takeoffGraphics.BeginGL();
                m_tool_handle.Render(takeoffGraphics);
                takeoffGraphics.EndGL();

                // Draw the vertices
                DrawVerticesBackground(new TakeoffGraphics(
                    graphics, view, OverlayRenderLevel.HighlightVertex));
            }
        }

        public override void Render(View view, Autodesk.Pelvotor.Api.Graphics graphics)
      { 
      }

        /// <summary>
        /// Draws the handle inside a window context. Begin and end calls nest as window context,
        /// then GL, and are closed in reverse order.
        /// </summary>
        private void DrawVerticesBackground(ITakeoffGraphics g)
        {
            g.BeginWindowContext();
            g.BeginGL();
            m_tool_handle.Render(g);
            g.EndGL();
            g.EndWindowContext();
        }
        #endregion

        #region help_file
        /// <summary>
        /// Maps the current mode to a help topic id made of "cmd_" followed by the mode name.
        /// Measure, None and any other mode leave the new result unchanged, with Handled and Id
        /// never set here.
        /// </summary>
        public override HelpIdResult GetHelpIdForHighlight(Pelvotor.Api.View view)
        {
            var result = new HelpIdResult();

            switch (m_current_model)
            {
                case MarkupToolMode.Select:
                    result.Handled = true;
                    result.Id = "cmd_Select";
                    break;
                case MarkupToolMode.PolyLine:
                    result.Handled = true;
                    result.Id = "cmd_PolyLine";
                    break;
                case MarkupToolMode.RectPolyLine:
                    result.Handled = true;
                    result.Id = "cmd_RectPolyLine";
                    break;
                case MarkupToolMode.Polygon:
                    result.Handled = true;
                    result.Id = "cmd_Polygon";
                    break;
                case MarkupToolMode.RectPolygon:
                    result.Handled = true;
                    result.Id = "cmd_RectPolygon";
                    break;
                case MarkupToolMode.PolygonBackout:
                    result.Handled = true;
                    result.Id = "cmd_PolygonBackout";
                    break;
                case MarkupToolMode.RectPolygonBackout:
                    result.Handled = true;
                    result.Id = "cmd_RectPolygonBackout";
                    break;
                case MarkupToolMode.AddVertex:
                    result.Handled = true;
                    result.Id = "cmd_AddVertex";
                    break;
                case MarkupToolMode.Erase:
                    result.Handled = true;
                    result.Id = "cmd_Erase";
                    break;
                case MarkupToolMode.Count:
                    result.Handled = true;
                    result.Id = "cmd_Count";
                    break;
                case MarkupToolMode.QuickPick:
                    result.Handled = true;
                    result.Id = "cmd_QuickPick";
                    break;
                case MarkupToolMode.AutoPoly:
                    result.Handled = true;
                    result.Id = "cmd_AutoPoly";
                    break;
                case MarkupToolMode.Bucket:
                    result.Handled = true;
                    result.Id = "cmd_Bucket";
                    break;
                case MarkupToolMode.Measure:
                    break;
                default:
                    break;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Active handle, replaced only through SetMarkupMode; it can be null while m_current_model
        /// names a mode.
        /// </summary>
        private Takeoff2DToolHandle m_tool_handle = null;
        /// <summary>
        /// Mode last set by SetMarkupMode; it starts as None, so the first call with any other mode
        /// always creates a handle.
        /// </summary>
        private MarkupToolMode m_current_model = MarkupToolMode.None;
    }

    #endregion

    /// <summary>
    /// Each operation builds and returns a new Point2D and leaves its inputs unchanged.
    /// </summary>
    public static class Point2DExtension
    {
        /// <summary>
        /// Adds the same amount to both coordinates, for example (1, 2).Add(3) gives (4, 5).
        /// </summary>
        public static Autodesk.Pelvotor.Api.Point2D Add(this Autodesk.Pelvotor.Api.Point2D pt, double delta)
        {
            return new Autodesk.Pelvotor.Api.Point2D(pt.X + delta, pt.Y + delta);
        }

        public static Autodesk.Pelvotor.Api.Point2D Add(this Autodesk.Pelvotor.Api.Point2D pt,
            double deltaX, double deltaY)
        {
            return new Autodesk.Pelvotor.Api.Point2D(pt.X + deltaX, pt.Y + deltaY);
        }

        public static Autodesk.Pelvotor.Api.Point2D Add(this Autodesk.Pelvotor.Api.Point2D pt,
            Autodesk.Pelvotor.Api.Point2D input)
        {
            return new Autodesk.Pelvotor.Api.Point2D(pt.X + input.X, pt.Y + input.Y);
        }

        public static Autodesk.Pelvotor.Api.Point2D Subtract(this Autodesk.Pelvotor.Api.Point2D pt, double delta)
        {
            return new Autodesk.Pelvotor.Api.Point2D(pt.X - delta, pt.Y - delta);
        }

        public static Autodesk.Pelvotor.Api.Point2D Subtract(this Autodesk.Pelvotor.Api.Point2D pt,
            double deltaX, double deltaY)
        {
            return new Autodesk.Pelvotor.Api.Point2D(pt.X - deltaX, pt.Y - deltaY);
        }

        public static Autodesk.Pelvotor.Api.Point2D Multiply(this Autodesk.Pelvotor.Api.Point2D pt, double scale)
        {
            return new Autodesk.Pelvotor.Api.Point2D(pt.X * scale, pt.Y * scale);
        }

        /// <summary>
        /// Divides both coordinates by scale; with double math a zero scale yields infinities or
        /// NaN rather than an exception.
        /// </summary>
        public static Autodesk.Pelvotor.Api.Point2D Divide(this Autodesk.Pelvotor.Api.Point2D pt, double scale)
        {
            return new Autodesk.Pelvotor.Api.Point2D(pt.X / scale, pt.Y / scale);
        }

        public static Autodesk.Pelvotor.Api.Point2D Clone(this Autodesk.Pelvotor.Api.Point2D pt)
        {
            return new Autodesk.Pelvotor.Api.Point2D(pt.X, pt.Y);
        }

        /// <summary>
        /// Gives the same value whichever point is the receiver, for example (1, 2)·(3, 4) = 3 + 8
        /// = 11.
        /// </summary>
        public static double Dot(this Autodesk.Pelvotor.Api.Point2D pt, Autodesk.Pelvotor.Api.Point2D input)
        {
            return input.X * pt.X + input.Y * pt.Y;
        }

        /// <summary>
        /// Returns input.X·pt.Y − input.Y·pt.X, which is the negative of the usual pt × input. For
        /// example, (1, 0).Cross((0, 1)) is −1, and GetPolygonArea relies on this sign.
        /// </summary>
        public static double Cross(this Autodesk.Pelvotor.Api.Point2D pt, Autodesk.Pelvotor.Api.Point2D input)
        {
            return input.X * pt.Y - input.Y * pt.X;
        }
    }

    public static class Takeoff2DViewportExtension
    {
        /// <summary>
        /// Box spanning the viewport's stored minimum and maximum corners.
        /// </summary>
        public static BoundingBox2D GetBox(this Takeoff2DViewport viewport)
        {
            return new BoundingBox2D(viewport.MinPoint, viewport.MaxPoint);
        }
    }

    /// <summary>
    /// Describes one hit. Index changes meaning with the producer: PointToSegmentNearestPoint uses
    /// 0 or 1 for a segment end and −1 for the interior, while PointOnPolyline rewrites it to a
    /// polyline vertex index.
    /// </summary>
    public class HitTestResult
    {
        /// <summary>
        /// Defaults describe no hit: no markup, the origin, Index −1, type None and distance 0.
        /// </summary>
        public HitTestResult()
        {
            this.Markup = null;
            this.Position = Pelvotor.Api.Point2D.Origin;
            this.Index = -1;
            this.Type = HitType.None;
            this.Distance = 0;
        }

        public Takeoff2DMarkup Markup { get; set; }

        public Pelvotor.Api.Point2D Position { get; set; }

        public int Index { get; set; }

        public HitType Type { get; set; }

        /// <summary>
        /// PointOnPolyline stores a squared distance here, not a plain one.
        /// </summary>
        public double Distance { get; set; }
    }

    /// <summary>
    /// Point and polyline routines in drawing coordinates. Tolerances are compared as squares, so
    /// no square root is taken on the hit-test paths.
    /// </summary>
    class Takeoff2DAlg
    {
        #region public functions

        /// <summary>
        /// Counts edge crossings with IsIntersect, starting with the closing edge from the last
        /// point to the first, and reports inside when the count is odd. pts must hold at least one
        /// point, because the closing edge reads pts[Count − 1]. An on-edge result adds 2 and so
        /// leaves the parity unchanged. Example: for the unit square (0,0),(1,0),(1,1),(0,1) and pt
        /// (0.5,0.5), only the closing edge x = 0 returns 1, so the total is 1 and the point is
        /// inside.
        /// </summary>
        public static bool PointInPolygon(Pelvotor.Api.Point2D pt,
            IReadOnlyList<Pelvotor.Api.Point2D> pts)
        {
            // Determines if the given point is inside the polygon
            // Params:
            //   pt - the point
            //   pts - the polygon
            // Returns: true if the point is inside the polygon, false if it is not

            int n = 0;

            // first part of orientation check ( =-1/0/+1)
            n = IsIntersect(pt, pts[pts.Count - 1], pts[0]);

            // via all edges count number of intersect
            for (int i = 0; i < pts.Count - 1; i++)
            {
                var intFirst = IsIntersect(pt, pts[i], pts[i + 1]);
                n += intFirst;
            }

            // if number is odd - point is inside polygon
            if (n % 2 == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Compares squared distance against the squared tolerance, strictly. With pt (0,0), dest
        /// (3,4) and tolerance 5, the values are 25 against 25, so the result is null. On success
        /// it returns dest itself.
        /// </summary>
        public static Pelvotor.Api.Point2D PointNearPoint(Pelvotor.Api.Point2D pt,
            Pelvotor.Api.Point2D dest, double tolerance)
        {
            // Determines if the given point "pt" is within a certain distance, "tolerance", from another point, "dest".
            // Params:
            //   pt - the point
            //   dest - the destination point
            //   tolerance - the object snap tolerance, measured in pixels
            // Returns: the destination that can be snapped to and NULL if the point cannot be snapped to
            double dDist = SquareDistance(pt, dest);
            if (dDist < tolerance * tolerance)
            {
                return dest;
            }

            return null;
        }

        /// <summary>
        /// Checks each segment pts[i−1] to pts[i] and keeps the closest hit within tolerance,
        /// preferring vertices over segment interiors. A segment hit whose squared distance is
        /// larger than the squared SegmentTolerancePixelSize is then dropped. Fewer than two points
        /// yields null.
        /// </summary>
        public static HitTestResult
            PointOnPolyline(Pelvotor.Api.Point2D pt, IReadOnlyList<Pelvotor.Api.Point2D> pts, double tolerance)
        {
            // Determines how close the point "pt" is to a polyline defined by some number of points
            // The function check all polyline segments.
            // Params:
            //   pt - the point
            //   pts - the polyline
            //   tolerance - the object snap tolerance, measured in pixels
            // Returns:
            //   HitTestResult::Hit - the input pt is on a segment of the polyline.
            //     HitTestResult::Vertex - the input pt is on the end point of a segment of the polyline.
            //     HitTestResult::Segment - the input pt is on a segment of the polyline.

            HitTestResult result = null;
            // Smallest squared distance accepted so far; results are only replaced by strictly
            // closer candidates.
            var minDistSq = double.MaxValue;
            for (int i = 1; i < pts.Count; i++)
            {
                // Check if the test point is in the expanded bounding box of the current segment
                var segBox = new BoundingBox2D(pts[i - 1]);
                segBox.Add(pts[i]);
                if (!segBox.Contains(pt, tolerance))
                    continue;

                // Local result index 0 or 1 means the start or end vertex; −1 means the foot of
                // the perpendicular lies inside the segment.
                var tempResult =
                    PointToSegmentNearestPoint(pt, pts[i - 1], pts[i]);
                var distSq = SquareDistance(pt, tempResult.Position); // The distance has to be positive.

                // The point is on the line of current segment
                if (distSq < tolerance * tolerance)
                {
                    tempResult.Distance = distSq;

                    // In this case, the result is one of vertex in the segment.
                    if (tempResult.Index == 0)
                    {
                        // Maps the segment-local index onto the polyline. A segment-interior hit
                        // takes the index of the segment's end vertex i, so segment k runs from
                        // vertex k−1 to k.
                        tempResult.Index = i - 1;
                    }
                    else if (tempResult.Index == 1)
                    {
                        tempResult.Index = i;
                    }
                    else if (tempResult.Index == -1)
                    {
                        tempResult.Index = i;
                    }

                    // A segment hit never replaces a vertex hit already found, while a vertex hit
                    // can replace either kind if it is closer.
                    if (
                        // If the result is NULL, fill the result with the temporary result
                        (result == null) ||
                        // If the result is NOT vertex, it means the result is a line or zero.
                        // If the temporary result is a vertex, it should be better than the current result.
                        // The result should be updated to the temporary result.
                        (result.Type != HitType.Vertex || tempResult.Type == HitType.Vertex)
                        )
                    {
                        // Closer query
                        if (distSq < minDistSq)
                        {
                            // After a segment hit is accepted, the projected point is tested
                            // against each end of the segment. If it lies within tolerance of one,
                            // the hit becomes that vertex, with the vertex's position and index.
                            // Distance and minDistSq then hold the squared gap from the projected
                            // point to that vertex.
                            result = tempResult;
                            minDistSq = distSq;
                            // In case the previous result was a segment, and the result is one of vertex.
                            // Do the snap again.
                            if (result.Type == HitType.Segment)
                            {
                                // Consider the snapping display. 
                                // If a snapping is applied, a hovering item will be highlighted.
                                // Therefore an ending point of a line segment will be drawn.
                                var dist1 = SquareDistance(pts[i - 1], tempResult.Position);
                                if (dist1 < tolerance * tolerance)
                                {
                                    result.Type = HitType.Vertex;
                                    result.Index = i - 1;
                                    result.Distance = dist1;
                                    result.Position = pts[i - 1];
                                    minDistSq = dist1;
                                }
                                else
                                {
                                    var dist2 = SquareDistance(pts[i], tempResult.Position);
                                    if (dist2 < tolerance * tolerance)
                                    {
                                        result.Type = HitType.Vertex;
                                        result.Index = i;
                                        result.Distance = dist2;
                                        result.Position = pts[i];
                                        minDistSq = dist2;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The pt is not on any segment of the polyline.
            if (result == null)
                return null;

            // This reads the shared options, so a segment hit is judged against whatever view last
            // ran Initialize.
            var pixelSize = Takeoff2DDrawOptions.instance.SegmentTolerancePixelSize;
            if ((result.Type == HitType.Segment) && (minDistSq > (pixelSize * pixelSize)))
                return null;

            return result;
        }

        /// <summary>
        /// Sums the lengths of consecutive segments without closing the shape. For example,
        /// (0,0),(3,4),(3,10) gives 5 + 6 = 11, and fewer than two points gives 0.
        /// </summary>
        public static double GetPolylineLength(IReadOnlyList<Pelvotor.Api.Point2D> pts)
        {
            double length = 0;
            for (int i = 0; i < pts.Count - 1; i++)
            {
                var dist = SquareDistance(pts[i], pts[i + 1]);
                length += Math.Sqrt(dist);
            }
            return length;
        }

        /// <summary>
        /// Shoelace formula over each edge from j to i, closing from the last point back to the
        /// first. Because of Cross's sign, the result is signed by winding. The counterclockwise
        /// unit square (0,0),(1,0),(1,1),(0,1) sums to −2 and returns −1, and the clockwise order
        /// gives +1.
        /// </summary>
        public static double GetPolygonArea(IReadOnlyList<Pelvotor.Api.Point2D> pts)
        {
            double ret = 0;

            for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)

                ret += pts[j].Cross(pts[i]);

            ret *= 0.5;

            return ret;
        }

        // Snap to polyline, the returned point is on the polyline
        public static Pelvotor.Api.Point2D
          SnapPolylineVertex(Pelvotor.Api.Point2D pt, IReadOnlyList<Pelvotor.Api.Point2D> pts, double tolerance)
        {
            // Returns the first vertex in list order that lies within tolerance, not necessarily
            // the nearest one, and returns null when none does.
            for (int i = 0; i < pts.Count; i++)
            {
                var dist = SquareDistance(pt, pts[i]);
                if (dist < tolerance * tolerance)
                    return pts[i];
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Squared Euclidean distance. For example, (0,0) to (3,4) gives 25.
        /// </summary>
        public static double SquareDistance(Pelvotor.Api.Point2D startPt, Pelvotor.Api.Point2D endPt)
        {
            return (endPt.X - startPt.X) * (endPt.X - startPt.X) + (endPt.Y - startPt.Y) * (endPt.Y - startPt.Y);
        }
        /// <summary>
        /// Projects pt onto the line through the segment, with the projection parameter e = dot(pt
        /// − start, dir) / dot(dir, dir). The result is clamped to a vertex when e falls outside 0
        /// to 1. Example: start (0,0), end (4,0), pt (1,3) gives dot 4 over length² 16, so e = 0.25
        /// and the hit is a Segment at (1,0).
        /// </summary>
        public static HitTestResult PointToSegmentNearestPoint(Pelvotor.Api.Point2D pt,
                                                        Pelvotor.Api.Point2D startPt, Pelvotor.Api.Point2D endPt)
        {
            // The segment point t can be expressed as:
            // t = startPt + e * (endPt - startPt) where 0< e <1
            Pelvotor.Api.Point2D vecSegDir = endPt.Subtract(startPt).ToPoint2D();
            Pelvotor.Api.Point2D vecPtStart = pt.Subtract(startPt).ToPoint2D();
            // A negative dot means pt lies behind startPt along the segment direction. For
            // example, pt (−1,2) with the segment above gives −4.
            double dProduct = Point2DExtension.Dot(vecSegDir, vecPtStart);

            // startPt is the nearest point
            if (dProduct < 0.0)
            {
                var hitResult = new HitTestResult();
                hitResult.Position = startPt;
                hitResult.Type = HitType.Vertex;
                hitResult.Index = 0;
                return hitResult;
            }
            // Squared segment length. Comparing the unnormalised dot product against it gives the
            // same test as e > 1 without a division.
            double segLength = Point2DExtension.Dot(vecSegDir, vecSegDir);
            // endPt is the nearest point
            if (dProduct > segLength)
            {
                var hitResult = new HitTestResult();
                hitResult.Position = endPt;
                hitResult.Type = HitType.Vertex;
                hitResult.Index = 1;
                return hitResult;
            }

            dProduct = dProduct / segLength;
            var retPt = Point2DExtension.Add(startPt, Point2DExtension.Multiply(vecSegDir, dProduct));

            {
                var hitResult = new HitTestResult();
                hitResult.Position = retPt;
                hitResult.Type = HitType.Segment;
                hitResult.Index = -1;
                return hitResult;
            }
        }
        /// <summary>
        /// Tests a ray from pt toward negative X against one edge. It returns 1 for a counted
        /// crossing, 2 when pt lies on the edge within 1e−6, and 0 otherwise. Example: edge
        /// (0,0)–(0,2) and pt (1,1) give a crossing x of 0, which is left of pt, so the result is
        /// 1.
        /// </summary>
        public static int IsIntersect(Pelvotor.Api.Point2D pt, Pelvotor.Api.Point2D startPt,
            Pelvotor.Api.Point2D endPt)
        {
            BoundingBox2D box = new BoundingBox2D(startPt);
            box.Add(endPt);

            // An edge entirely right of pt, or entirely above or below its Y, cannot meet a ray
            // pointing toward negative X.
            if (pt.Y < box.MinPoint.Y || pt.Y > box.MaxPoint.Y || pt.X < box.MinPoint.X)
                return 0;

            // A horizontal edge is never counted as a crossing; it only reports the on-edge case
            // when pt lies within its X span.
            if (Math.Abs(box.MaxPoint.Y - box.MinPoint.Y) < 0.000001)
            {
                if (pt.X >= box.MinPoint.X && pt.X <= box.MaxPoint.X)
                    return 2; //pt on edge
                return 0; // no intersect
            }

            // X coordinate where the edge crosses the horizontal line through pt. The horizontal
            // case above rules out a zero denominator.
            double n = startPt.X + (pt.Y - startPt.Y) * (endPt.X - startPt.X) / (endPt.Y - startPt.Y);

            // A crossing to the right of pt lies outside a ray that points toward negative X.
            if (n > pt.X)
                return 0;

            if (Math.Abs(n - pt.X) < 0.000001)
                return 2; //pt on edge

            // A crossing at the edge's lower end is not counted. A vertex shared by two edges is
            // therefore counted once when the edges go on opposite sides of the ray, and zero or
            // two times when both go the same way.
            if (Math.Abs(pt.Y - box.MinPoint.Y) < 0.000001)
                return 0; //intersection on vertex "behind" reference pt

            return 1;
        }
    }

    /// <summary>
    /// This class is for drawing Takeoffe2D markup with a context.
    /// </summary>
    public class Takeoff2DDrawOptions
    {
        // A statci readonly instance of this class
        public static readonly Takeoff2DDrawOptions instance = new Takeoff2DDrawOptions();

        // Return whether Initialize() has been called.
        // NOTE: Initialize() needs to be called first, then other
        // members can be used.
        private bool m_Initialized = false;

        /// <summary>
        /// Defaults used until the first Initialize call. Initialize then replaces snap tolerance,
        /// highlight color, line color and line width; the other colors keep these values. Color
        /// channels are doubles from 0 to 1.
        /// </summary>
        public Takeoff2DDrawOptions()
        {
            this.m_line_color = new Pelvotor.Api.Color(0.0, 0.7, 0.9);
            this.m_highlight_color = new Pelvotor.Api.Color(0.0, 0.0, 1.0);
            this.m_fill_color = new Pelvotor.Api.Color(0.0, 0.0, 0.5);
            this.m_line_width = 1;
            this.m_vertex_size = 7;
            this.m_enlarge_scale = 1.5;
            this.SnapToleranceSize = 2.5;
            this.m_Initialized = false;
            this.m_snapping_hightlight_color = new Pelvotor.Api.Color(1.0, 0.0, 0.0);

            this.m_box_selection_border_color = new Pelvotor.Api.Color(1.0, 1.0, 1.0);
            // Written as 0–255 channel values divided by 255 to fit the 0–1 color range.
            this.m_box_selection_body_color = new Pelvotor.Api.Color(123.0 / 255.0, 152.0 / 255.0, 172.0 / 255.0);

            IgnoreCrossViewportMessage = false;
            IgnoreCrossSheetMessage = false;
        }

        public Pelvotor.Api.Color LineColor { get { return m_line_color; } }

        public Pelvotor.Api.Color FillColor { get { return m_fill_color; } }

        public Pelvotor.Api.Color HighlightColor { get { return m_highlight_color; } }

        public Pelvotor.Api.Color SnappingHighLightColor { get { return m_snapping_hightlight_color; } }

        public Pelvotor.Api.Color
            BoxSelectionBoderColor { get { return m_box_selection_border_color; } }

        public Pelvotor.Api.Color BoxSelectionBodyColor { get { return m_box_selection_body_color; } }

        public int LineWidth { get { return m_line_width; } }

        /// <summary>
        /// Width of one line in drawing units, which is the option's width in pixels times the
        /// view's pixel size.
        /// </summary>
        public double LinePixelWidth { get; private set; }

        public int VertexSize { get { return m_vertex_size; } }

        public int CircleSize { get { return s_circle_size; } }

        public int ZoomExtent { get { return s_zoom_extent; } }

        /// <summary>
        /// CircleSize in drawing units; it caps the count marker sizes computed in Initialize.
        /// </summary>
        public double CirclePixelSize { get; private set; }

        public double EnlargeScale { get { return this.m_enlarge_scale; } }

        // The input a snap tolerance
        public double SnapToleranceSize { get; private set; }

        // The snap tolerance in pixels
        public double SnapTolerancePixelSize { get; private set; }

        // The vertex snapping tolerance in pixel (zooms with view resolution)
        public double VertexTolerancePixelSize { get; private set; }

        // The segment picking tolerance in pixel (zooms with view resolution)
        public double SegmentTolerancePixelSize { get; private set; }

        public double VertexPixelSize { get; private set; }

        public double VertexToleranceSize { get; private set; }

        public TakeoffPaperSize PaperSize { get; set; }

        public double CountInnerDrawingSize { get; set; }

        public double CountExternalDrawingSize { get; set; }

        /// <summary>
        /// Larger of the vertex and segment tolerances, both in drawing units.
        /// </summary>
        public double MaxTolerancePixelSize
        {
            get
            {
                return (VertexTolerancePixelSize > SegmentTolerancePixelSize) ?
                    VertexTolerancePixelSize : SegmentTolerancePixelSize;
            }
        }

        public bool IgnoreCrossViewportMessage { get; set; }

        public bool IgnoreCrossSheetMessage { get; set; }

        public bool ShowViewportBoundsOption
        {
            get
            {
                // Read from the option store on every get, not cached by Initialize.
                return LcUOption.GetBoolean("tools.quantification.show_viewport_bounds_option_path");
            }
        }

        // Initialize the parameters wilth view specific values.
        // This function only need to be called after the view changed
        // and before the first drawing operation.
        public void Initialize(View view)
        {
            // Options are read from settings only on the first call or when the utility reports a
            // change. Sizes based on pixels are recomputed on every call, because they depend on
            // the view's current pixel size.
            if (!m_Initialized || Takeoff2DMarkupUtility.IsOptionsChanged())
            {
                SnapToleranceSize = Takeoff2DMarkupUtility.GetSnapTolerance();
                m_highlight_color = Takeoff2DMarkupUtility.GetHighlightColor();
                m_line_color = Takeoff2DMarkupUtility.GetLineColor();
                m_line_width = Takeoff2DMarkupUtility.GetLineThickness();
                m_Initialized = true;
            }

            // Example with line width 1, snap 2.5, vertex size 7 and pixel size 0.1:
            // CirclePixelSize is 0.6, LinePixelWidth 0.1, SnapTolerancePixelSize 0.25, and
            // SegmentTolerancePixelSize 0.05 + 0.25 = 0.3.
            double pixelSize = TakeoffGraphics.GetPixelSize(view);
            CirclePixelSize = CircleSize * pixelSize;
            LinePixelWidth = m_line_width * pixelSize;

            // Update the snap and display tolerance
            SnapTolerancePixelSize = SnapToleranceSize * pixelSize;
            SegmentTolerancePixelSize = LinePixelWidth * 0.5 + SnapTolerancePixelSize;

            // Continuing the example: VertexPixelSize is 0.1 + 3.5 × 0.1 = 0.45, and the
            // line-plus-snap tolerance is 0.35.
            VertexPixelSize = LinePixelWidth + VertexSize * 0.5 * pixelSize;

            var tolerance = LinePixelWidth + SnapTolerancePixelSize;
            // The vertex tolerance is whichever is larger, the drawn vertex or line plus snap,
            // which is 0.45 in the example. VertexToleranceSize makes the same choice in pixel
            // units, giving 1 + 3.5 = 4.5.
            VertexTolerancePixelSize = tolerance > VertexPixelSize ? tolerance : VertexPixelSize;

            VertexToleranceSize = tolerance > VertexPixelSize
                ? m_line_width + SnapToleranceSize
                : m_line_width + VertexSize * 0.5;

            // Count marker sizes are updated only when a main document and a paper size exist;
            // otherwise they keep their earlier values.
            if (Autodesk.Pelvotor.Api.Application.MainDocument != null)
            {
                PaperSize = Takeoff2DMarkupUtility.GetPaperSize(Autodesk.Pelvotor.Api.Application.MainDocument);
                if (PaperSize != null)
                {
                    double xscale = 1.0;
                    // Sheet X scale, 1 when there is no sheet model or transform, so markers scale
                    // with the sheet.
                    Model sheet = Takeoff2DSheetInfo.GetModel();
                    if (sheet != null)
                    {
                        var sheetInfo = new Takeoff2DSheetInfo(sheet);
                        var sheetTranfsorm = sheetInfo.Transform;
                        if (sheetTranfsorm != null)
                            xscale = Takeoff2DMarkupUtility.GetXScale(sheetTranfsorm);
                    }
                    // Example: a paper of 100 by 80 with xscale 1 gives an inner size of 0.8. The
                    // outer size is 0.8 × (1 + 1/6) ≈ 0.933, where 1/6 is line width over circle
                    // size.
                    double actualSize = Math.Min(PaperSize.Width, PaperSize.Height) * 0.01;
                    actualSize *= xscale;
                    double actualElementSize = actualSize * (1 + ((double)LineWidth / CircleSize));
                    // Both sizes are raised to one pixel when the outer marker would be thinner
                    // than a pixel.
                    if (actualElementSize < pixelSize)
                    {
                        actualSize = actualElementSize = pixelSize;
                    }
                    // These limits read the shared instance rather than this object, so they match
                    // the values just computed only when Initialize runs on instance. In the
                    // example the inner size is capped to 0.6 and the outer size to 0.6 + 0.1 =
                    // 0.7.
                    if (actualSize > instance.CirclePixelSize)
                    {
                        actualSize = instance.CirclePixelSize;
                    }

                    double maxSize = instance.CirclePixelSize + instance.LinePixelWidth;
                    if (actualElementSize > maxSize)
                    {
                        actualElementSize = maxSize;
                    }

                    CountInnerDrawingSize = actualSize;
                    CountExternalDrawingSize = actualElementSize;
                }
            }
        }

        // Invalidate the options
        public void InvalidateOptions()
        {
            // Makes the next Initialize call re-read snap tolerance, colors and line width from
            // settings.
            m_Initialized = false;
        }

        #region private members

        // cached colors
        private Pelvotor.Api.Color m_line_color;
        private Pelvotor.Api.Color m_highlight_color;
        private Pelvotor.Api.Color m_snapping_hightlight_color;
        private Pelvotor.Api.Color m_box_selection_border_color;
        private Pelvotor.Api.Color m_box_selection_body_color;
        private Pelvotor.Api.Color m_fill_color;

        /// <summary>
        /// Line width in pixels; Initialize multiplies it by the pixel size to get drawing units.
        /// </summary>
        private int m_line_width;
        private int m_vertex_size;
        private double m_enlarge_scale;

        /// <summary>
        /// Exposed through CircleSize and ZoomExtent; the circle size sets CirclePixelSize and the
        /// ratio used for count markers.
        /// </summary>
        private const int s_circle_size = 6;
        private const int s_zoom_extent = 20;
        #endregion
    }
}
