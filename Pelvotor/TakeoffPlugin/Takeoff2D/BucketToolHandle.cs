/*
 * Implements a bucket-fill tool for 2D takeoff. A left click or a left-button drag in the viewer
 * becomes closed outlines, which are held as uncommitted preview markups until the user commits or
 * discards them. MouseDown starts a camera-space path, MouseDrag extends it, and MouseUp passes it
 * to CreateMarkupAccordingToPath. That method fills from a single point or from the traced path,
 * merges the result with earlier previews and keeps only the outermost outlines. The right button
 * or Return commits the previews through an AutoPolyCommand, Escape discards them, and clicking
 * inside a preview or pressing Up/Down switches them between polygon and polyline form.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using System;
using System.Collections.Generic;

using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using static Autodesk.Pelvotor.TakeoffPlugin.VM.TakeoffPanelBaseVM;
namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using LcUOption = Autodesk.Pelvotor.Api.Interop.LcUOption;
    using View = Autodesk.Pelvotor.Api.View;
    public class BucketToolHandle : Takeoff2DToolHandle
    {
        /// <summary>
        /// true 表示预览生成多边形 false 预览生成多段线
        /// </summary>
        private bool m_gen_polygon = false;

        /// <summary>
        /// 点选或绘制多段线产生的可以提交的markup
        /// </summary>
        private List<Takeoff2DMarkup> m_preview_markups = null;
        
        /// <summary>
        /// 点计算成功
        /// </summary>
        private bool m_succeed_in_polygon_by_point = false;
        
        /// <summary>
        /// 轨迹计算成功
        /// </summary>
        private bool m_succeed_in_polygon_by_path = false;
        
        /// <summary>
        /// Output list that the geometry utilities fill during each computation; it is reset to
        /// null on every mouse-up and by ClearAll.
        /// </summary>
        private List<TakeoffPickGeometryLineSeg> m_line_segs = null;
        
        /// <summary>
        /// Camera-space points of the current left-button gesture. It is non-null only from a left
        /// MouseDown outside the previews until the next MouseUp, and then it always holds at least
        /// one point.
        /// </summary>
        private List<Point2D> m_path = null;
        
        /// <summary>
        /// Holds the DelayAction created after each fill computation.
        /// </summary>
        private DelayAction m_delay_window_focus_action;

        public BucketToolHandle(MarkupToolMode mode) : base(mode)
        {
        }

        public override Autodesk.Pelvotor.Api.Cursor GetCursor(View view, KeyModifiers modifier)
        {
            return Autodesk.Pelvotor.Api.Cursor.Bucket;
        }

        public override bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y,
            double timeOffset)
        {
            if (button == 1)
            {
                // A left press while Space is held is consumed without starting a path or toggling
                // the previews.
                if (modifiers.HasFlag(KeyModifiers.SpaceKeyIsDown))
                {
                    return true;
                }

                Point2D camera_space_point = WindowToCameraSpace(view, x, y);

                // 如果点击的位置在预览markup内部，则切换预览markup的多边形/多段线类型
                if (IsPointInPreviewMarkups(camera_space_point, m_preview_markups))
                {
                    // A click inside an existing preview only flips its form and rebuilds it; no
                    // new fill is started.
                    m_gen_polygon = !m_gen_polygon;
                    m_preview_markups = SwithPolylinePolygon(m_preview_markups, m_gen_polygon);
                    OverlayDirty = true;
                    return true;
                }
                else
                {
                    // Any unfinished path is discarded, and the press point becomes the first
                    // point of a new gesture.
                    m_path = new List<Point2D>();
                    m_path.Add(camera_space_point);
                    OverlayDirty = true;
                }

                return true;
            }
            else if (button == 3)
            {
                // CommitPreviewMarkups does not clear the previews itself, so ClearAll must follow
                // to keep the same outlines from being committed twice.
                CommitPreviewMarkups();
                ClearAll();
                return true;
            }

            return false;
        }

        public override bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            if (button != 1)
            {
                return false;
            }

            Point2D camera_space_point = WindowToCameraSpace(view, x, y);

            // Clears the selection and any leftover computation results, so a failed computation
            // cannot leave success flags from an earlier gesture.
            TakeoffUIInstance.Instance.MarkupManager.ClearSelection();

            m_line_segs = null;

            m_succeed_in_polygon_by_path = false;
            m_succeed_in_polygon_by_point = false;

            if (m_path != null)
            {
                // 根据轨迹计算markup，但并没有真正将markup添加到DefinationSet中去
                CreateMarkupAccordingToPath(view, camera_space_point);

                // Flags the overlay so the new previews are drawn.
                OverlayDirty = true;
            }

            // The path is dropped after each release, and false is returned, so the event is not
            // consumed.
            m_path = null;
            return false;
        }

        public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            return true;
        }

        public override bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            Point2D camera_space_point = WindowToCameraSpace(view, x, y);

            if (m_path != null && m_path.Count >= 1)
            {
                // The current position stays in raw window pixels, while the last path point is
                // projected back from model space. The threshold is therefore measured in screen
                // pixels at any zoom.
                Point2D cur_point = new Point2D(x, y);
                Point2D last_point = m_path[m_path.Count - 1];

                Point2D window_space_last_point =
                    Takeoff2DMarkupUtility.ModelToWindowSpace((LcOaViewer) view.Viewer,
                        new Point3D(last_point.X, last_point.Y, 0));

                // Example: last point at window (100,100); a drag to (103,104) is 5 px away, so
                // the point is added, while (102,103) is about 3.6 px away and is ignored.
                double windowDragThreshold = 5;
                if (window_space_last_point.DistanceTo(cur_point) >= windowDragThreshold)
                {
                    m_path.Add(camera_space_point);
                }
            }

            return true;
        }

        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            if (key == (ushort) System.Windows.Forms.Keys.Escape)
            {
                // With previews present, Escape is consumed. Without previews, the state is still
                // cleared, but the key falls through the later checks to base.KeyDown.
                if (m_preview_markups != null && m_preview_markups.Count > 0)
                {
                    ClearAll();
                    return true;
                }
                else
                {
                    ClearAll();
                }
            }

            if (key == (ushort) System.Windows.Forms.Keys.Return)
            {
                // With no previews, Return is not handled here and goes to base.KeyDown.
                if (m_preview_markups != null && m_preview_markups.Count > 0)
                {
                    CommitPreviewMarkups();
                    ClearAll();
                    return true;
                }
            }

            if (key == (ushort) System.Windows.Forms.Keys.Up || key == (ushort) System.Windows.Forms.Keys.Down)
            {
                // This toggles even with no previews; SwithPolylinePolygon then returns an empty
                // list instead of null.
                m_gen_polygon = !m_gen_polygon;
                m_preview_markups = SwithPolylinePolygon(m_preview_markups, m_gen_polygon);
                OverlayDirty = true;
                return true;
            }

            if ((ushort) System.Windows.Forms.Keys.Delete == key)
            {
                new DeleteSelectCommand(this, TakeoffUIInstance.Instance.MarkupManager).EndCommand(true);
                return true;
            }

            return base.KeyDown(view, modifier, key, timeOffset);
        }

        public override void Render(ITakeoffGraphics graphics)
        {
            // The vertex-highlight pass is skipped entirely, including the base render.
            if (graphics.RenderLevel == OverlayRenderLevel.HighlightVertex)
            {
                return;
            }

            if (m_preview_markups != null)
            {
                Takeoff2DMarkup.Draw(graphics, m_preview_markups, true);
            }

            graphics.Color(Color.FromByteRGB(0, 0, 255), 1);
            if (m_path != null)
            {
                // A one-point path, such as a plain click, draws no lines.
                for (int i = 0; i < m_path.Count - 1; i++)
                {
                    Point2D path_start = m_path[i];
                    Point2D path_end = m_path[i + 1];
                    graphics.Line(path_start, path_end);
                }
            }

            base.Render(graphics);
        }

        public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
        }

        public override void EndToolHandle(bool complete)
        {
            // Only a redraw is requested; uncommitted previews are not committed when the tool
            // ends.
            Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.Render);
        }

        public override void RemoveCommand()
        {
            //we don't keep the AutoPolyCommand, so nothing to do here
        }

        /// <summary>
        /// Always false for this tool.
        /// </summary>
        public bool IsEditing => false;

        /// <summary>
        /// 根据路径进行bucket计算，最终生成的markups并没有添加到DefinationSet中
        /// </summary>
        /// <param name="view"></param>
        /// <param name="point"></param>
        public void CreateMarkupAccordingToPath(View view, Point2D point)
        {
            // Convex hulls are never requested, and the tolerance comes from the polygon-walk
            // option.
            bool gen_convex_hull = false;
            double parent_tolerance = LcUOption.GetFloat(LcTkPolygonWalkUtility.ToleranceOptionString);

            List<Takeoff2DMarkup> taskoff2d_markups = new List<Takeoff2DMarkup>();
            string progress_description = Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Polygon_By_Bucket_Tool");
            using (ProgressHelper.BeginProgress(progress_description, progress_description, false))
            {
                // A single point means a click, or a drag shorter than the 5 px threshold. The
                // fill seeds from the release point passed in, not from m_path[0].
                if (m_path.Count == 1)
                {
                    List<Point2D> points = new List<Point2D>();
                    m_line_segs = new List<TakeoffPickGeometryLineSeg>();
                    m_succeed_in_polygon_by_point = Takeoff2DMarkupUtility.GeneratePolygonByPoint((LcOaViewer) view.Viewer,
                        point, points, m_line_segs, gen_convex_hull, parent_tolerance);

                    taskoff2d_markups = GetMarkupsFromPoints(m_gen_polygon, points, true, true);
                    if (m_preview_markups != null && m_preview_markups.Count > 0)
                    {
                        // Earlier previews are appended, so repeated fills accumulate until they
                        // are committed or cleared.
                        taskoff2d_markups.AddRange(m_preview_markups);
                    }
                }
                else if (m_path.Count > 1)
                {
                    m_line_segs = new List<TakeoffPickGeometryLineSeg>();

                    List<TakeoffGeometryPolygon> max_polygons = new List<TakeoffGeometryPolygon>();
                    m_succeed_in_polygon_by_path = Takeoff2DMarkupUtility.GeneratePolygonByPath((LcOaViewer) view.Viewer,
                        m_path, max_polygons, m_line_segs, gen_convex_hull, parent_tolerance);
                    // This relies on m_succeed_in_polygon_by_path being set by the call just
                    // above; if path generation fails, no new markups are added.
                    taskoff2d_markups = CreateMarkupsFromMaxPolygons(max_polygons);
                    if (m_preview_markups != null && m_preview_markups.Count > 0)
                    {
                        taskoff2d_markups.AddRange(m_preview_markups);
                    }
                }
            }

            // Schedules focus to return to the viewer window.
            m_delay_window_focus_action = new DelayAction(() => { Takeoff2DMarkupUtility.SetFocusOnViewerWindow(); }, 1);

            List<TakeoffGeometryPolygon> all_polygons = new List<TakeoffGeometryPolygon>();
            
            
            // New and earlier outlines are converted to plain polygons, so they are merged in one
            // GenerateMaxPolygons pass.
            for (int i = 0; i < taskoff2d_markups.Count; i++)
            {
                Takeoff2DMarkup markup = taskoff2d_markups[i];
                TakeoffGeometryPolygon polygon = new TakeoffGeometryPolygon();

                polygon.Points.AddRange(markup.PointList);
                
                all_polygons.Add(polygon);
            }

            List<TakeoffGeometryPolygon> max_polygons2 = new List<TakeoffGeometryPolygon>();
            bool max_poolygon_success2 =
                Takeoff2DMarkupUtility.GenerateMaxPolygons(all_polygons, max_polygons2, gen_convex_hull, parent_tolerance);

            // The previews are replaced wholesale by the merged result.
            m_preview_markups = new List<Takeoff2DMarkup>();
            for (int i = 0; i < max_polygons2.Count; i++)
            {
                TakeoffGeometryPolygon max_polygon2 = max_polygons2[i];
                //  判断当前生成的多段线是否在其他多段线内部，如果是那么过滤掉
                Point2D pos1 = max_polygon2.Points[0];
                //将层级最顶端的产生的markup生成
                bool is_inner_polygon = false;
                // Only the first vertex is tested against each other polygon. Example: for a
                // square nested inside another, the inner square's first vertex lies in the outer
                // one and is dropped, while the outer square survives.
                for (int j = 0; j < max_polygons2.Count; j++)
                {
                    if (i != j)
                    {
                        TakeoffGeometryPolygon max_polygon_j = max_polygons2[j];
                        if (Takeoff2DAlg.PointInPolygon(pos1, max_polygon_j.Points))
                        {
                            is_inner_polygon = true;
                            break;
                        }
                    }
                }

                if (!is_inner_polygon)
                {
                    // Survivors are rebuilt in the current polygon or polyline form.
                    List<Takeoff2DMarkup> markups =
                        GetMarkupsFromPoints(m_gen_polygon, max_polygon2.Points, true, true);

                    m_preview_markups.AddRange(markups);
                }
            }

            // The status bar reports how many previews are waiting to be committed.
            if (m_preview_markups != null && m_preview_markups.Count > 0)
            {
                string vertex_and_px =
                    string.Format(Application.Resources.TryGetString("TakeoffPlugin_Preview_Markup_Nums"),
                        m_preview_markups.Count);

                string bucket_into_info =
                    string.Format(
                        Application.Resources.TryGetString("TakeoffPlugin_Bucket_Previewing_Status"),
                        vertex_and_px);
                TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this,
                    new Takeoff2DMarkupAddTextToStatusBarEventArgs(bucket_into_info));
            }
        }

        /// <summary>
        /// 提交预览的多边形或多段线
        /// </summary>
        public void CommitPreviewMarkups()
        {
            // Does nothing when there are no previews.
            if (m_preview_markups != null && m_preview_markups.Count > 0)
            {
                // A new command is created for each commit; the previews themselves are left for
                // the caller to clear.
                AutoPolyCommand command = new AutoPolyCommand(this, TakeoffUIInstance.Instance.MarkupManager);
                command.CreateMarkups(m_preview_markups,
                    Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Polygon_By_Bucket_Tool"));
                OverlayDirty = true;
            }
        }

        /// <summary>
        /// 重新开始
        /// </summary>
        public void ClearAll()
        {
            // Resets every piece of gesture and preview state, so the next click starts from
            // scratch.
            m_preview_markups = null;
            m_line_segs = null;
            m_succeed_in_polygon_by_path = false;
            m_succeed_in_polygon_by_point = false;
            m_path = null;

            // Restores the idle status text that replaced the preview-count message.
            string bucket_into_info = Application.Resources.TryGetString("TakeoffPlugin_Bucket_Status");
            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this,
                new Takeoff2DMarkupAddTextToStatusBarEventArgs(bucket_into_info));

            OverlayDirty = true;
        }

        /// <summary>
        /// 根据计算出来的封闭多边形组创建Takeoff2DMarkup列表以便后续处理
        /// </summary>
        /// <param name="max_polygons"></param>
        /// <returns></returns>
        public List<Takeoff2DMarkup> CreateMarkupsFromMaxPolygons(List<TakeoffGeometryPolygon> max_polygons)
        {
            List<Takeoff2DMarkup> temp_collection = new List<Takeoff2DMarkup>();

            // Returns an empty list unless path generation has just succeeded.
            if (m_succeed_in_polygon_by_path && max_polygons != null)
            {
                for (int i = 0; i < max_polygons.Count; i++)
                {
                    TakeoffGeometryPolygon polygon = max_polygons[i];

                    List<Takeoff2DMarkup> markups = GetMarkupsFromPoints(m_gen_polygon, polygon.Points, true, true);

                    temp_collection.AddRange(markups);
                }
            }

            return temp_collection;
        }

        /// <summary>
        /// 清除接近点
        /// </summary>
        /// <param name="markup"></param>
        private static void ClearRedundancy(Takeoff2DMarkup markup)
        {
            // Markups with two or fewer points are left untouched.
            if (markup.PointListSize > 2)
            {
                List<Point2D> points = new List<Point2D>();
                List<Point2D> tmp_points = new List<Point2D>();
                points.Add(markup.GetPoint(0));

                // Each interior point is dropped when it lies within 1e-06 of the segment from the
                // last kept point to the following original point. Example:
                // (0,0),(1,0),(2,0),(2,1) becomes (0,0),(2,0),(2,1).
                for (int i = 2; i < markup.PointListSize; i++)
                {
                    tmp_points.Clear();

                    Point2D s1 = points[points.Count - 1];
                    Point2D s = markup.GetPoint(i - 1);
                    Point2D e1 = markup.GetPoint(i);

                    tmp_points.Add(s1);
                    tmp_points.Add(e1);
                    if (Takeoff2DAlg.PointOnPolyline(s, tmp_points, 1e-06) == null)
                    {
                        points.Add(s);
                    }
                }

                // The first and last points are always kept.
                points.Add(markup.GetPoint(markup.PointListSize - 1));

                // The markup is rewritten only when some point was removed.
                if (markup.PointListSize != points.Count)
                {
                    markup.ReplacePoints(points);
                }
            }
        }

        public static List<Takeoff2DMarkup> GetMarkupsFromPoints(bool genPolygon,
            IReadOnlyList<Point2D> points, bool isLineStrip, bool isClosedPolyline = false)
        {
            List<Takeoff2DMarkup> markups = new List<Takeoff2DMarkup>();
            // In line-strip mode, all the points form one markup. Every caller in this class uses
            // this mode with isClosedPolyline set, so the polyline form is typed Cloud.
            if (isLineStrip)
            {
                if (genPolygon)
                {
                    TakeoffPolygonMarkup markup = new TakeoffPolygonMarkup(-1);
                    markup.ReplacePoints(points);
                    markup.SetType(MarkupType.Polygon);
                    markups.Add(markup);
                }
                else
                {
                    TakeoffPolylineMarkup markup = new TakeoffPolylineMarkup(-1);
                    markup.ReplacePoints(points);

                    markup.SetType(isClosedPolyline ? MarkupType.Cloud : MarkupType.Polyline);
                    markups.Add(markup);
                }
            }
            else
            {
                // Otherwise, points pair up as separate two-point polylines (0-1, 2-3, …), and an
                // odd trailing point is ignored.
                for (int i = 0; i < points.Count - 1; i += 2)
                {
                    Point2D start_point = points[i];
                    Point2D end_point = points[i + 1];

                    TakeoffPolylineMarkup markup = new TakeoffPolylineMarkup(-1);
                    markup.AddPoint(start_point);
                    markup.AddPoint(end_point);
                    markup.SetType(MarkupType.Polyline);
                    markups.Add(markup);
                }
            }

            // Collinear points are removed from every markup produced, in either mode.
            foreach (var markup in markups)
            {
                ClearRedundancy(markup);
            }

            return markups;
        }

        /// <summary>
        /// 判断点击的位置是不是包含在预览的markup中
        /// </summary>
        /// <returns></returns>
        public static bool IsPointInPreviewMarkups(Point2D click_point, List<Takeoff2DMarkup> preview_markups)
        {
            // Null or empty lists give false. Polyline previews are also tested as closed
            // polygons, using their point lists.
            if (preview_markups != null && preview_markups.Count > 0)
            {
                for (int i = 0; i < preview_markups.Count; i++)
                {
                    Takeoff2DMarkup max_markup = preview_markups[i];
                    if (Takeoff2DAlg.PointInPolygon(click_point, max_markup.PointList))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 切换预览markup的多边形/多段线类型，只是产生新的markup，并没有实际删除或添加
        /// </summary>
        /// <param name="preview_markups"></param>
        /// <param name="gen_polygon"></param>
        /// <returns></returns>
        public static List<Takeoff2DMarkup> SwithPolylinePolygon(List<Takeoff2DMarkup> preview_markups,
            bool gen_polygon)
        {
            // Builds new markups from each preview's points in the requested form. Null input
            // gives an empty list, not null.
            List<Takeoff2DMarkup> temp_markups = new List<Takeoff2DMarkup>();
            if (preview_markups != null && preview_markups.Count > 0)
            {
                for (int i = 0; i < preview_markups.Count; i++)
                {
                    Takeoff2DMarkup markup = preview_markups[i];
                    List<Takeoff2DMarkup> max_markups =
                        GetMarkupsFromPoints(gen_polygon, markup.PointList, true, true);

                    temp_markups.AddRange(max_markups);
                }
            }

            return temp_markups;
        }
    }
}
