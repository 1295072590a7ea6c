#region Namespaces
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
#endregion

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using LcUInt32Vector = PelvoTor.clr.LcUInt32Vector;
    /// <summary>
    /// Implement the polygon longhand markup
    /// </summary>
    public class TakeoffPolygonMarkup : Takeoff2DMarkup
    {
        /// <summary>
        /// \brief 挖掉的洞区域
        /// </summary>
        public readonly List<TakeoffPolygonBackoutMarkup> Backouts = new List<TakeoffPolygonBackoutMarkup>();
        /// <summary>
        /// \brief 挖洞的临时记录，用于绘制
        /// </summary>
        private TakeoffPolygonBackoutMarkup m_temp_backout;
        /// <summary>
        /// A mask to tell whether if some interpolated points are valid
        /// </summary>
        private PointMask m_point_mask;
        /// <summary>
        /// The interpolated points for outline calculations
        /// </summary>
        private List<Point2D> m_point_outline;
        /// <summary>
        /// The interpolated points for tessellation
        /// </summary>
        private List<List<Point2D>> m_tessellation_triangle;
        /// <summary>
        /// The interpolated points for tessellation
        /// </summary>
        private List<List<Point2D>> m_tessellation_edge;
        /// <summary>
        /// Whether if the outline points is clockwise or not
        /// </summary>
        private bool m_point_outline_clock_wise;
        /// <summary>
        /// A third bounding box including the main bounding box of this makrup
        /// and all backouts, and will only be used when the current markup is 
        /// selected
        /// </summary>
        private BoundingBox2D m_bounding_box_under_select;

        /// <summary>
        /// A constructor
        /// </summary>
        /// <param name="id">An unique id</param>
        public TakeoffPolygonMarkup(long id) : base(id)
        {
            Type = MarkupType.Polygon;
            CursorPos = null;
            m_point_mask = PointMask.None;
            m_point_outline = new List<Point2D>();
            m_tessellation_triangle = new List<List<Point2D>>();
            m_tessellation_edge = new List<List<Point2D>>();
        }

        /// <summary>
        /// Get the outline points
        /// </summary>
        public virtual IReadOnlyList<Point2D> BOPointList
        {
            get
            {
                // The cached outline is rebuilt only when its mask bit is clear. Any change to the
                // points must clear the mask, through OnPointChanged or ClearPointMask, or stale
                // data is returned.
                if (!m_point_mask.HasFlag(PointMask.BOPointList))
                {
                    m_point_outline.Clear();
                    GenerateOutline(PointList, m_point_outline);
                    m_point_mask |= PointMask.BOPointList;
                }
                return m_point_outline;
            }
        }

        /// <summary>
        /// Whether if the outline points is clockwise
        /// </summary>
        public virtual bool IsBOPointListClockwise
        {
            get
            {
                if (!m_point_mask.HasFlag(PointMask.BOPointListClockWise))
                {
                    // The clockwise flag is derived from BOPointList, not from PointList. Reading
                    // it may therefore also rebuild the outline cache.
                    m_point_outline_clock_wise = IsClockwise(BOPointList);
                    m_point_mask |= PointMask.BOPointListClockWise;
                }
                return m_point_outline_clock_wise;
            }
        }

        /// <summary>
        /// Get the tessellated triangles
        /// </summary>
        public List<List<Point2D>> TessellationTriangle
        {
            get
            {
                if (!m_point_mask.HasFlag(PointMask.TessellationTriangle))
                {
                    m_tessellation_triangle.Clear();
                    // Clear() runs on the old list just before it is replaced by a fresh list. Any
                    // caller still holding the previous list will see it emptied.
                    m_tessellation_triangle = GetTessellationTriangle();
                    m_point_mask |= PointMask.TessellationTriangle;
                }
                return m_tessellation_triangle;
            }
        }

        /// <summary>
        /// Get the tessellated exterior
        /// </summary>
        public List<List<Point2D>> TessellationEdge
        {
            get
            {
                if (!m_point_mask.HasFlag(PointMask.TessellationEdge))
                {
                    m_tessellation_edge.Clear();
                    m_tessellation_edge = GetTessellationEdge();
                    m_point_mask |= PointMask.TessellationEdge;
                }
                return m_tessellation_edge;
            }
        }

        /// <summary>
        /// Clear the point mask
        /// </summary>
        public void ClearPointMask()
        {
            m_point_mask = PointMask.None;
        }

        /// <summary>
        /// Clear the mask of something depends on the PointList member
        /// </summary>
        public void ClearTessellationMask()
        {
            // Only the tessellation bits are cleared. The outline stays cached because adding or
            // removing a hole does not move the polygon's own points. The bounding box is
            // invalidated because the under-select box includes hole points.
            m_point_mask &= ~(PointMask.TessellationEdge | PointMask.TessellationTriangle);
            InvalidateBoundingBox();
        }

        /// <summary>
        /// Called when the length of the point list doesn't change
        /// and the PointList changed
        /// 
        /// For polygon we need some additional mask clear
        /// </summary>
        protected override void OnPointChanged()
        {
            // The whole mask is cleared before the base handler runs. Anything the base handler
            // reads, such as BOPointList, is then rebuilt from the new points.
            ClearPointMask();
            base.OnPointChanged();
        }

        /// <summary>
        /// Generate outline
        /// </summary>
        /// <param name="input">The input point list</param>
        /// <param name="outline">The output polygon outline</param>
        /// <returns></returns>
        public static bool GenerateOutline(IReadOnlyList<Point2D> input, List<Point2D> outline)
        {
            outline.Clear();
            // If the utility cannot build an outline, the raw input points are used unchanged so
            // callers still get a usable loop. The false result reports that fallback.
            if (!Takeoff2DMarkupUtility.GenerateOutline(input, outline))
            {
                outline.AddRange(input);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Whether a outline is clockwise (polygon is a outline)
        /// </summary>
        /// <param name="outline">The outline</param>
        /// <returns>
        /// Clockwise if return true
        /// </returns>
        public static bool IsClockwise(IReadOnlyList<Point2D> outline)
        {
            // This is the shoelace-style sum of (x2 - x1) * (y2 + y1) over every edge, closing
            // edge included. A positive sum means clockwise in a Y-up frame. For example, (0,0)
            // (0,1) (1,1) (1,0) gives 0 + 2 + 0 + 0 = 2, which is clockwise.
            double sum = 0;
            int len = outline.Count;
            for (int i = 0; i < len - 1; i++)
            {
                Point2D ppt1 = outline[i];
                Point2D ppt2 = outline[i + 1];
                sum += (ppt2.X - ppt1.X) * (ppt2.Y + ppt1.Y);
            }

            // The closing edge is added only when there are at least three points. With zero or
            // one point the sum is 0, so the result is false.
            if (len > 2)
            {
                Point2D ppt1 = outline[len - 1];
                Point2D ppt2 = outline[0];
                sum += (ppt2.X - ppt1.X) * (ppt2.Y + ppt1.Y);
            }

            return sum > 0;
        }

        /// <summary>
        /// Dynamic setting and getting the selected state for this object.
        /// </summary>
        public override bool Selected
        {
            get { return m_selected; }
            set
            {
                // A hidden markup can never become selected. The manager's selected set is kept in
                // step with the effective value, not with the requested one.
                m_selected = value && m_visible;

                if (Manager != null)
                {
                    if (m_selected)
                        Manager.AddSelectedMarkup(this);
                    else
                        Manager.RemoveSelectedMarkup(this);
                }
            }
        }

        /// <summary>
        /// Indicate whether this polygon is dotted line
        /// </summary>
        public virtual bool DotedLine
        {
            get { return false; }
        }

        /// <summary>
        /// Draw the polygon vertex which might be part of the backouts
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="points"></param>
        /// <param name="reverse"></param>
        private static void DrawPolygonVertices(ITakeoffGraphics graphics, IReadOnlyList<Point2D> points, bool reverse)
        {
            if (reverse)
            {
                for (int i = points.Count - 1; i >= 0; i--)
                {
                    graphics.Vertex(points[i]);
                }
            }
            else
            {
                foreach (Point2D point in points)
                {
                    graphics.Vertex(point);
                }
            }
        }

        /// <summary>
        /// \brief 获取polygon的组成点列表
        /// \param points polygon的原始点
        /// \param reverse 是否是挖空的
        /// \param result 最终的点
        /// </summary>
        private static void GetWindingPointList(IReadOnlyList<Point2D> points, bool reverse, Point3DList result)
        {
            if (reverse)
            {
                for (int i = points.Count - 1; i >= 0; i--)
                {
                    result.Add(new Point3D(points[i].X, points[i].Y, 0));
                }
            }
            else
            {
                for (int i = 0; i < points.Count; i++)
                {
                    result.Add(new Point3D(points[i].X, points[i].Y, 0));
                }
            }
        }

        /// <summary>
        /// Get the Bounding box of markup
        /// </summary>
        /// <returns>
        /// The markup bounding box
        /// </returns>
        public override BoundingBox2D GetBoundingBox()
        {
            if (!m_bounding_box_valid)
            {
                // This requires at least one point, because GetPoint(0) is used as the seed. The
                // under-select box extends the plain box with all hole points and is computed in
                // the same pass, so both share one validity flag.
                m_bounding_box = new BoundingBox2D(GetPoint(0));
                foreach (Point2D point2D in PointList)
                {
                    m_bounding_box.Add(point2D);
                }

                m_bounding_box_under_select = new BoundingBox2D(m_bounding_box);
                foreach (TakeoffPolygonBackoutMarkup backout in Backouts)
                {
                    foreach (Point2D point2D in backout.PointList)
                    {
                        m_bounding_box_under_select.Add(point2D);
                    }
                }

                m_bounding_box_valid = true;
            }

            // A copy is returned each time, so callers cannot change the cached boxes.
            if (Selected)
            {
                return new BoundingBox2D(m_bounding_box_under_select);
            }
            return new BoundingBox2D(m_bounding_box);
        }

        /// <summary>
        /// Draw the polygon
        /// </summary>
        /// <param name="graphics">The geometry to draw to</param>
        /// <param name="editing">
        /// Whether or not the markup is being drawn on a live geometry for editing
        /// purposes, as opposed to drawing on a snapshot the markup details
        /// </param>
        /// <param name="previewing">
        /// Whether the drawing is for mouse-over preview purpose or not
        /// If true then disregard edit mode and selection and draw the preview
        /// colour instead.
        /// </param>
        public override void Draw(ITakeoffGraphics graphics, bool editing, bool previewing)
        {
            if (!Visible)
            {
                return;
            }
            DrawPolygon(graphics, editing, previewing);
            DrawPerimeter(graphics, editing, previewing);
            DrawVertices(graphics, editing, previewing);

            // Holes are drawn after the polygon so their outlines and vertices show on top of the
            // fill.
            foreach (TakeoffPolygonBackoutMarkup backout in Backouts)
            {
                backout.Draw(graphics, editing, previewing);
            }
        }

        /// <summary>
        /// Draw the perimeter line and/or markup vertices
        /// </summary>
        /// <param name="graphics">The geometry to draw to</param>
        /// <param name="editing">
        /// Whether or not the markup is being drawn on a live geometry for editing
        /// purposes, as opposed to drawing on a snapshot the markup details
        /// </param>
        /// <param name="previewing">
        /// Whether the drawing is for mouse-over preview purpose or not
        /// If true then disregard edit mode and selection and draw the preview
        /// colour instead.
        /// </param>
        protected override void DrawPerimeter(ITakeoffGraphics graphics, bool editing, bool previewing)
        {
            // The rubber-band segment from the last point to the cursor is drawn only while
            // CursorPos is set. The closed boundary itself is drawn only when editing, selected or
            // previewing.
            int curSize = PointListSize;
            // draw the edge line
            if (curSize > 0 && CursorPos != null)
            {
                graphics.WorldLineWidth(GetLineThickness(PointList));
                graphics.Color(previewing ? PreviewColor : editing ? EditingColor : NWColor, 1);
                if (DotedLine)
                {
                    // These are the stipple factor and the 16-bit pattern. The first pair is used
                    // for the dotted line, and the second pair, with a factor of 0 and all bits
                    // set, is used for a solid line.
                    graphics.LineStipple(1, 61680);
                }
                else
                {
                    graphics.LineStipple(0, 65535);
                }
                graphics.Line(GetPoint(curSize - 1), CursorPos);
            }

            // draw the polygon boundary
            if (curSize > 1)
            {
                if (DotedLine)
                {
                    graphics.LineStipple(1, 61680);
                }
                else
                {
                    graphics.LineStipple(0, 65535);
                }

                // 编辑状态下或者选中时
                if (editing || Selected || previewing)
                {
                    graphics.WorldLineWidth(GetLineThickness(PointList));
                    graphics.Color(previewing ? PreviewColor : editing ? EditingColor : NWColor, 1);
                    graphics.Polyline((PointList), true);
                }
            }
        }

        /// <summary>
        /// Draw the polygon
        /// </summary>
        /// <param name="graphics">The geometry to draw to</param>
        /// <param name="editing">
        /// Whether or not the markup is being drawn on a live geometry for editing
        /// purposes, as opposed to drawing on a snapshot the markup details
        /// </param>
        /// <param name="previewing">
        /// Whether the drawing is for mouse-over preview purpose or not
        /// If true then disregard edit mode and selection and draw the preview
        /// colour instead.
        /// </param>
        protected void DrawPolygon(ITakeoffGraphics graphics, bool editing, bool previewing)
        {
            // A fill needs at least three points. With fewer points nothing is filled, and only
            // the perimeter and vertices appear.
            if (PointListSize > 2)
            {
                graphics.Color(
                    previewing ? PreviewColor : (editing || Selected) ? EditingColor : NWColor,
                    MoreTransprent(1.0 - Transparency)
                );

                graphics.BeginComplexPolygon(VertexProperties.None);

                TessellationWindingRule preRule = graphics.GetPolygonTessWindingRule();
                // The Positive winding rule fills only regions with a positive winding number. The
                // outer contour is fed in one orientation and every hole in the opposite one, so
                // holes cancel to zero and stay unfilled. The previous rule is saved and restored
                // afterwards so that other drawing code is not affected.
                graphics.SetPolygonTessWindingRule(TessellationWindingRule.Positive);

                graphics.BeginComplexPolygonContour();
                // Passing IsBOPointListClockwise as the reverse flag normalises the outer contour
                // to one orientation whatever the user's drawing direction was. Each hole below
                // passes the negated flag to get the opposite orientation.
                DrawPolygonVertices(graphics, BOPointList, IsBOPointListClockwise);
                graphics.EndComplexPolygonContour();

                foreach (TakeoffPolygonBackoutMarkup backout in Backouts)
                {
                    graphics.BeginComplexPolygonContour();
                    DrawPolygonVertices(graphics, backout.BOPointList, !backout.IsBOPointListClockwise);
                    graphics.EndComplexPolygonContour();
                }

                // The in-progress hole is drawn only once it has three points, because fewer
                // cannot enclose an area. It is drawn as a contour only and is never added to
                // Backouts.
                if (m_temp_backout != null && m_temp_backout.PointListSize >= 3)
                {
                    graphics.BeginComplexPolygonContour();
                    DrawPolygonVertices(graphics, m_temp_backout.BOPointList, !m_temp_backout.IsBOPointListClockwise);
                    graphics.EndComplexPolygonContour();
                }

                graphics.EndComplexPolygon();
                graphics.SetPolygonTessWindingRule(preRule);
            }
        }

        /// <summary>
        ///  /// Draw the markup onto the given geometry.
        /// </summary>
        /// <param name="graphics">The geometry to draw to</param>
        /// <param name="previewing">
        /// </param>
        protected override bool DrawLine(ITakeoffGraphics graphics, bool previewing)
        {
            DrawPerimeter(graphics, false, previewing);
            // Hole outlines and vertices are drawn only while the parent is selected, which
            // matches the hit tests that only reach holes when selected.
            if (Selected)
            {
                foreach (TakeoffPolygonBackoutMarkup backout in Backouts)
                {
                    backout.DrawPerimeter(graphics, false, previewing);
                }
            }
            return true;
        }

        /// <summary>
        ///  Draw the markup onto the given geometry.
        /// </summary>
        /// <param name="graphics">The geometry to draw to</param>
        /// <param name="previewing">
        /// </param>
        protected override bool DrawArea(ITakeoffGraphics graphics, bool previewing)
        {
            DrawPolygon(graphics, false, previewing);
            return true;
        }

        /// <summary>
        ///  /// Draw the markup onto the given geometry.
        ///  </summary>
        /// <param name="graphics">The geometry to draw to</param>
        /// <param name="previewing">
        /// </param>
        protected override bool DrawVertex(ITakeoffGraphics graphics, bool previewing)
        {
            DrawVertices(graphics, false, previewing);
            if (Selected)
            {
                foreach (TakeoffPolygonBackoutMarkup backout in Backouts)
                {
                    backout.DrawVertices(graphics, false, previewing);
                }
            }
            return true;
        }

        /// <summary>
        ///  Fill a TakeoffVariableCollection's properties using the current state of this markup.
        /// </summary>
        public override bool FillTakeoffVariableCollection(TakeoffVariableCollection collection, bool create)
        {
            #region Model_Perimeter
            double modelPerimeter = 0;
            // The perimeter sums the length of every edge loop in model space, including the
            // closing edge from the last point back to the first. A unit square loop gives 1 + 1 +
            // 1 + 1 = 4. If the conversion fails, the value stays 0.
            if (ConvertPointsToModelSpace(TessellationEdge, out var edgePointList))
            {
                foreach (List<Point2D> ptList in edgePointList)
                {
                    Point2D p0 = null;
                    foreach (Point2D p1 in ptList)
                    {
                        if (p0 == null)
                        {
                            p0 = p1;
                            continue;
                        }

                        modelPerimeter += p1.DistanceTo(p0);
                        p0 = p1;
                    }
                    // ptList[0] throws if a converted loop is empty.
                    modelPerimeter += ptList[0].DistanceTo(ptList[ptList.Count - 1]);
                }
            }

            // A property missing from the collection is silently skipped. The create flag chooses
            // between initialising and updating the variable.
            int index = collection.Find(TakeoffUtilities.TakeoffProperty_ModelPerimeter);
            if (index != -1)
            {
                TakeoffVariable perimeterVariable = collection.GetItem(index);
                if (create)
                {
                    InitVariableValue(perimeterVariable, modelPerimeter);
                }
                else
                {
                    UpdateVariableValue(perimeterVariable, modelPerimeter);
                }
            }
            #endregion

            #region Model_Area
            double modelArea = 0;
            if (ConvertPointsToModelSpace(TessellationTriangle, out var triPointList))
            {
                foreach (List<Point2D> vTmp in triPointList)
                {
                    // Entries with fewer than three points enclose no area and are skipped. The
                    // absolute value makes the area independent of each entry's winding.
                    if (vTmp.Count <= 2) continue;
                    modelArea += Math.Abs(Takeoff2DMarkupUtility.CaculateArea(vTmp));
                }
            }

            index = collection.Find(TakeoffUtilities.TakeoffProperty_ModelArea);
            if (index != -1)
            {
                TakeoffVariable areaVariable = collection.GetItem(index);
                if (create)
                {
                    InitVariableValue(areaVariable, modelArea);
                }
                else
                {
                    UpdateVariableValue(areaVariable, modelArea);
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// A overload function, add a parameter "backouts", the "backouts" presents the 
        /// backouted region, we use this overloaded function to calculate the real marup
        /// area
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="backouts"></param>
        /// <returns></returns>
        public bool FillTakeoffVariableCollection(TakeoffVariableCollection collection, List<List<Point2D>> backouts)
        {
            // This overload always updates existing variables and never initialises them.
            bool create = false;

            #region Model_Perimeter
            double modelPerimeter = 0;
            // Caller-supplied holes are tessellated on top of the stored Backouts without being
            // cached. The cached TessellationEdge and TessellationTriangle are left untouched.
            List<List<Point2D>> edgeList = GetTessellationEdge(backouts);
            if (ConvertPointsToModelSpace(edgeList, out var edgePointList))
            {
                foreach (List<Point2D> ptList in edgePointList)
                {
                    Point2D p0 = null;
                    foreach (Point2D p1 in ptList)
                    {
                        if (p0 == null)
                        {
                            p0 = p1;
                            continue;
                        }

                        modelPerimeter += p1.DistanceTo(p0);
                        p0 = p1;
                    }
                    modelPerimeter += ptList[0].DistanceTo(ptList[ptList.Count - 1]);
                }
            }

            int index = collection.Find(TakeoffUtilities.TakeoffProperty_ModelPerimeter);
            if (index != -1)
            {
                TakeoffVariable perimeterVariable = collection.GetItem(index);
                if (create)
                {
                    InitVariableValue(perimeterVariable, modelPerimeter);
                }
                else
                {
                    UpdateVariableValue(perimeterVariable, modelPerimeter);
                }
            }
            #endregion

            #region Model_Area
            double modArea = 0;
            List<List<Point2D>> triElemPointList = GetTessellationTriangle(backouts);
            if (ConvertPointsToModelSpace(triElemPointList, out var triPointList))
            {
                foreach (List<Point2D> vTmp in triPointList)
                {
                    if (vTmp.Count <= 2) continue;
                    modArea += Math.Abs(Takeoff2DMarkupUtility.CaculateArea(vTmp));
                }
            }

            index = collection.Find(TakeoffUtilities.TakeoffProperty_ModelArea);
            if (index != -1)
            {
                TakeoffVariable areaVariable = collection.GetItem(index);
                if (create)
                {
                    InitVariableValue(areaVariable, modArea);
                }
                else
                {
                    UpdateVariableValue(areaVariable, modArea);
                }
            }
            #endregion
            return true;
        }

        private List<List<Point2D>> GetTessellationTriangle()
        {
            return GetTessellationTriangle(null);
        }

        private List<List<Point2D>> GetTessellationTriangle(List<List<Point2D>> backouts)
        {
            List<List<Point2D>> triangleList = new List<List<Point2D>>();

            #region 如果当前图元中没有挖除区域，则以polygon的边界对当前图元进行三角化
            // With no stored or extra holes, the whole outline is returned as a single "triangle"
            // entry. The area sum then calls CaculateArea on that full polygon instead of on real
            // triangles.
            if(Backouts.Count == 0 
                && (backouts == null || backouts.Count == 0))
            {
                List<Point2D> currTri = new List<Point2D>();
                currTri.AddRange(BOPointList);
                triangleList.Add(currTri);

                return triangleList;
            }
            #endregion

            #region 如果图元中有挖除区域，则先三角化获取去掉挖除区域后的区域
            Tessellator.BeginPolygon(TessellationWindingRule.Positive, false);

            Point3DList pointList = new Point3DList();
            // This uses the same orientation rule as DrawPolygon, so the fill that is drawn and
            // the area that is measured agree. The outer contour is normalised, and holes get the
            // opposite winding under the Positive rule.
            GetWindingPointList(BOPointList, IsBOPointListClockwise, pointList);
            Tessellator.BeginContour(pointList);
            Tessellator.EndContour();

            foreach (TakeoffPolygonBackoutMarkup backout in Backouts)
            {
                Point3DList bo_point_list = new Point3DList();
                GetWindingPointList(backout.BOPointList, !backout.IsBOPointListClockwise, bo_point_list);
                Tessellator.BeginContour(bo_point_list);
                Tessellator.EndContour();
            }

            // Extra holes passed in by the caller are oriented from their own IsClockwise result,
            // because they have no cached clockwise flag.
            if(backouts != null)
            {
                foreach(List<Point2D> backout in backouts)
                {
                    bool clockwise = IsClockwise(backout);
                    Point3DList holePointList = new Point3DList();
                    GetWindingPointList(backout, !clockwise, holePointList);
                    Tessellator.BeginContour(holePointList);
                    Tessellator.EndContour();
                }
            }

            Tessellator.EndPolygon();
            TessellationResult result = Tessellator.GetResult();

            int triangleCount = result.TriangleNum;
            for (int i = 0; i < triangleCount; ++i)
            {
                List<Point2D> triangle = new List<Point2D>();
                LcUInt32Vector pointIndices = result.GetTriangleAtIndex(i);
                for (int j = 0; j < pointIndices.Size(); ++j)
                {
                    int index = pointIndices.ItemAt(j);
                    Point3D point = result.TrianglePointList.ItemAt(index);
                    triangle.Add(new Point2D(point.X, point.Y));
                }
                triangleList.Add(triangle);
            }
            #endregion

            return triangleList;
        }

        private List<List<Point2D>> GetTessellationEdge()
        {
            return GetTessellationEdge(null);
        }

        private List<List<Point2D>> GetTessellationEdge(List<List<Point2D>> backouts)
        {
            List<List<Point2D>> edgeList = new List<List<Point2D>>();

            #region 如果当前图元中没有挖除区域，则以polygon的边界对当前图元进行三角化
            if (Backouts.Count == 0
                && (backouts == null || backouts.Count == 0))
            {
                List<Point2D> currTri = new List<Point2D>();
                currTri.AddRange(BOPointList);
                edgeList.Add(currTri);

                return edgeList;
            }
            #endregion

            #region 如果图元中有挖除区域，则先三角化获取去掉挖除区域后的区域
            // The second argument is true here and false in GetTessellationTriangle. This asks the
            // tessellator for boundary edge loops rather than triangles.
            Tessellator.BeginPolygon(TessellationWindingRule.Positive, true);

            Point3DList pointList = new Point3DList();
            GetWindingPointList(BOPointList, IsBOPointListClockwise, pointList);
            Tessellator.BeginContour(pointList);
            Tessellator.EndContour();

            foreach (TakeoffPolygonBackoutMarkup backout in Backouts)
            {
                Point3DList bo_point_list = new Point3DList();
                GetWindingPointList(backout.BOPointList, !backout.IsBOPointListClockwise, bo_point_list);
                Tessellator.BeginContour(bo_point_list);
                Tessellator.EndContour();
            }

            if (backouts != null)
            {
                foreach (List<Point2D> backout in backouts)
                {
                    bool clockwise = IsClockwise(backout);
                    Point3DList holePointList = new Point3DList();
                    GetWindingPointList(backout, !clockwise, holePointList);
                    Tessellator.BeginContour(holePointList);
                    Tessellator.EndContour();
                }
            }

            Tessellator.EndPolygon();
            TessellationResult result = Tessellator.GetResult();

            int loopCount = result.EdgeLoopNum;
            for (int i = 0; i < loopCount; ++i)
            {
                List<Point2D> loop = new List<Point2D>();
                LcUInt32Vector pointIndices = result.GetEdgeLoopAtIndex(i);
                for (int j = 0; j < pointIndices.Size(); ++j)
                {
                    int index = pointIndices.ItemAt(j);
                    Point3D point = result.EdgePointList.ItemAt(index);
                    loop.Add(new Point2D(point.X, point.Y));
                }
                edgeList.Add(loop);
            }

            // Edge loops that lie wholly inside another loop are dropped, so only the outermost
            // loops remain. A loop counts as contained only if every one of its points passes the
            // point-in-polygon test.
            if(edgeList.Count > 1)
            {
                HashSet<int> dele_ids = new HashSet<int>();
                for (int id1 = 0; id1 < edgeList.Count; ++id1)
                {
                    if (dele_ids.Contains(id1))
                    {
                        continue;
                    }

                    List<Point2D> edge_i = edgeList[id1];
                    for (int id2 = id1 + 1; id2 < edgeList.Count; ++id2)
                    {
                        List<Point2D> edge_j = edgeList[id2];
                        // Of a nested pair, the inner loop is always the one marked for removal.
                        // Once id1 itself is marked, the inner loop stops, because further
                        // comparisons against a discarded loop are not needed.
                        if (!dele_ids.Contains(id2) && Polygon1InSidePolygon2(edge_j, edge_i))
                        {
                            dele_ids.Add(id2);
                        }
                        else if (Polygon1InSidePolygon2(edge_i, edge_j))
                        {
                            dele_ids.Add(id1);
                            break;
                        }
                    }
                }

                if (dele_ids.Count > 0)
                {
                    List<List<Point2D>> new_edge_list = new List<List<Point2D>>();
                    for(int i = 0; i < edgeList.Count; ++i)
                    {
                        if (!dele_ids.Contains(i))
                        {
                            new_edge_list.Add(edgeList[i]);
                        }
                    }
                    edgeList = new_edge_list;
                }
            }

            #endregion

            return edgeList;
        }

        private bool Polygon1InSidePolygon2(IReadOnlyList<Point2D> polygon1, IReadOnlyList<Point2D> polygon2)
        {
            // polygon1[0] and polygon2[0] require non-empty loops.
            BoundingBox2D bb1 = new BoundingBox2D(polygon1[0]);
            foreach (Point2D point2d in polygon1)
            {
                bb1.Add(point2d);
            }

            BoundingBox2D bb2 = new BoundingBox2D(polygon2[0]);
            foreach (Point2D point2d in polygon2)
            {
                bb2.Add(point2d);
            }

            // The bounding-box overlap test is a cheap early rejection. Loops whose boxes do not
            // meet can never be nested, so the per-point test only runs on candidates.
            if (bb1.Insersect(bb2))
            {
                bool r = true;
                foreach (Point2D point in polygon1)
                {
                    if (!Takeoff2DAlg.PointInPolygon(point, polygon2))
                    {
                        r = false;
                        break;
                    }
                }
                return r;
            }
            return false;
        }

        /// <summary>
        /// Similar to HitVertices, calculate whether the point is clicked on a segment
        /// </summary>
        /// <param name="point"></param>
        /// <returns>
        /// If the return value is null, then the point doesn't hit the markup area 
        /// </returns>
        private HitTestResult HitArea(Point2D point)
        {
            // A face hit requires the point to be inside the outline and outside every hole. A
            // point inside a hole never counts as a hit on this polygon's face.
            IReadOnlyList<Point2D> currPointList = BOPointList;
            if (Takeoff2DAlg.PointInPolygon(point, currPointList))
            {
                bool inBackoutRegion = false;
                foreach (TakeoffPolygonBackoutMarkup backout in Backouts)
                {
                    currPointList = backout.BOPointList;
                    if (Takeoff2DAlg.PointInPolygon(point, currPointList))
                    {
                        inBackoutRegion = true;
                        break;
                    }
                }

                if (!inBackoutRegion)
                {
                    return new HitTestResult
                    {
                        Type = HitType.Face,
                        Markup = this,
                        Position = point
                    };
                }
            }

            return null;
        }

        private HitTestResult HitSegments(Point2D point)
        {
            if (Selected)
            {
                HitTestResult hit_result = null;

                #region 检测当前图元是否在点击的挖除区域中
                // 依次判断是否点击在每个挖除区域中
                foreach (TakeoffPolygonBackoutMarkup arc in Backouts)
                {
                    // The hole's box is built from raw PointList, with tolerance padding, before
                    // the exact polyline test.
                    BoundingBox2D bb = new BoundingBox2D(arc.GetPoint(0));
                    foreach (Point2D point2D in arc.PointList)
                    {
                        bb.Add(point2D);
                    }

                    // 获取当前图元的边界用于判断，直接使用原始边界识别即可，不需要判断模型空间边界
                    if (bb.Contains(point, Takeoff2DDrawOptions.instance.MaxTolerancePixelSize))
                    {
                        List<Point2D> pointList = new List<Point2D>();
                        pointList.AddRange(arc.PointList);
                        // The first point is appended to close the ring, so the closing edge can
                        // be hit too. A vertex hit on that appended copy is mapped back to index
                        // 0, so only one moving vertex is reported.
                        pointList.Add(arc.PointList[0]);
                        HitTestResult hit_result2 = Takeoff2DAlg.PointOnPolyline(point, pointList, Takeoff2DDrawOptions.instance.MaxTolerancePixelSize);
                        if (hit_result2 != null)
                        {
                            hit_result2.Markup = arc;

                            // the moving vertex shows in current editing shape, is shown in
                            // both ends, we consider the vertex on the end as the first
                            // vertex, this will make sure only one moving vertex will show
                            if (hit_result2.Type == HitType.Vertex && hit_result2.Index == pointList.Count - 1)
                            {
                                hit_result2.Index = 0;
                            }

                            if (hit_result == null)
                            {
                                hit_result = hit_result2;
                            }
                            else if (hit_result2.Distance < hit_result.Distance)
                            {
                                hit_result = hit_result2;
                            }
                        }
                    }
                }
                if (hit_result != null)
                {
                    return hit_result;
                }
                #endregion
            }

            #region 检测点击位置是否在当前图元中
            BoundingBox2D currPtListBB = new BoundingBox2D(GetPoint(0));
            foreach (Point2D point2D in PointList)
            {
                currPtListBB.Add(point2D);
            }

            // 是否在当前图元内
            if (currPtListBB.Contains(point, Takeoff2DDrawOptions.instance.MaxTolerancePixelSize))
            {
                // check if we're on the polyline
                List<Point2D> ptList = new List<Point2D>();
                ptList.AddRange(PointList);
                ptList.Add(PointList[0]);

                HitTestResult hit_result = Takeoff2DAlg.PointOnPolyline(point, ptList, Takeoff2DDrawOptions.instance.MaxTolerancePixelSize);
                if (hit_result != null)
                {
                    hit_result.Markup = this;

                    // the moving vertex shows in current editing shape, is shown in
                    // both ends, we consider the vertex on the end as the first
                    // vertex, this will make sure only one moving vertex will show
                    if (hit_result.Type == HitType.Vertex && hit_result.Index == ptList.Count - 1)
                    {
                        hit_result.Index = 0;
                    }
                    return hit_result;
                }
            }
            #endregion

            return null;
        }

        /// <summary>
        /// Calculate whether a point is near any vertex of this polygon. The near distance
        /// is a constant currently
        /// </summary>
        /// <param name="markup">the polygon to be checked out</param>
        /// <param name="point">the point</param>
        /// <param name="nearest">a return value, indicates the distance if any vertex is eventually hit</param>
        /// <returns>
        /// If the return value is nul, then no vertex is hit
        /// </returns>
        private static HitTestResult HitVertices(TakeoffPolygonMarkup markup, Point2D point, out double nearest)
        {
            nearest = 0.0;
            // The tolerance is squared so it can be compared with squared distances, which avoids
            // a square root for each vertex.
            double radius = Takeoff2DDrawOptions.instance.MaxTolerancePixelSize * Takeoff2DDrawOptions.instance.MaxTolerancePixelSize;
            Point2D hit_pt = null;
            int hit_index = 0;
            int index = 0;
            foreach (Point2D j in markup.PointList)
            {
                double d = Takeoff2DAlg.SquareDistance(point, j);
                if (d <= radius)
                {
                    if (hit_pt == null)
                    {
                        hit_pt = j;
                        nearest = d;
                        hit_index = index;
                    }
                    else if (d < nearest)
                    {
                        hit_pt = j;
                        nearest = d;
                        hit_index = index;
                    }
                }
                index++;
            }

            if (hit_pt != null)
            {
                return new HitTestResult
                {
                    Position = hit_pt,
                    Type = HitType.Vertex,
                    Index = hit_index,
                    Markup = markup
                };
            }
            return null;
        }

        /// <summary>
        /// Calculate whether a point is near any vertex of this polygon. The near distance
        /// is a constant currently
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>
        /// If the return value is nul, then no vertex is hit
        /// </returns>
        private HitTestResult HitVertices(Point2D point)
        {
            HitTestResult hit_result = null;
            double nearest = 0.0;

            // Hole vertices are checked first, and any hit on one is returned straight away. The
            // later comparison with the polygon's own vertices therefore only runs when no hole
            // vertex was hit.
            if (Selected) // 当前polygon被选中
            {
                // first of all, if we have backouts, we need to hit it
                foreach (TakeoffPolygonBackoutMarkup backout in Backouts)
                {
                    double tmp_nearest = 0.0;
                    HitTestResult res = HitVertices(backout, point, out tmp_nearest);
                    if (res != null)
                    {
                        if (hit_result == null)
                        {
                            hit_result = res;
                            nearest = tmp_nearest;
                        }
                        else if (tmp_nearest < nearest)
                        {
                            hit_result = res;
                            nearest = tmp_nearest;
                        }
                    }
                }
                if (hit_result != null)
                {
                    return hit_result;
                }
            }

            // then hit the current points
            double nearest_me = 0.0;
            HitTestResult my_hit_result = HitVertices(this, point, out nearest_me);
            if (my_hit_result != null)
            {
                if (hit_result == null)
                {
                    hit_result = my_hit_result;
                    nearest = nearest_me;
                }
                else if (nearest_me < nearest)
                {
                    hit_result = my_hit_result;
                    nearest = nearest_me;
                }
            }

            return hit_result;
        }

        /// <summary>
        /// Test whether a specific type/element of this markup has been hit by the given
        /// point.
        /// </summary>
        /// <param name="point">
        /// The given point
        /// </param>
        /// <param name="type">
        /// The type of element to test (i.e. face, vertex, segment)
        /// </param>
        /// <returns>
        /// If the given point hits the specificed element type, it returns the information of
        /// the hit result, otherwise returns null.
        /// </returns>
        /// <remarks>
        /// 1. Only perform hit test if the markup is visible.
        /// 2. If the markup is not selected and segment or vertex is specified, then no hit test would be performed
        /// </remarks>
        public override HitTestResult HitTest(Point2D point, HitType type)
        {
            if (!Visible)
            {
                return null;
            }

            // Test whether we're in the bounding box, if we are not, exit out
            BoundingBox2D currPtListBB = new BoundingBox2D(PointList[0]);
            foreach (Point2D point2D in PointList)
            {
                currPtListBB.Add(point2D);
            }
            if (Selected)
            {
                foreach (TakeoffPolygonBackoutMarkup backout in Backouts)
                {
                    foreach (Point2D point2D in backout.PointList)
                    {
                        currPtListBB.Add(point2D);
                    }
                }
            }

            if (!currPtListBB.Contains(point, Takeoff2DDrawOptions.instance.MaxTolerancePixelSize))
            {
                return null;
            }

            HitTestResult hit_result = null;
            // Vertex and segment hits are tried only on a selected markup, with vertices first. A
            // face hit is the fallback for any state.
            if (Selected)
            {
                if (type.HasFlag(HitType.Vertex))
                {
                    hit_result = HitVertices(point);
                }

                if (hit_result == null && type.HasFlag(HitType.Segment))
                {
                    hit_result = HitSegments(point);
                }
            }

            if (hit_result == null && type.HasFlag(HitType.Face))
            {
                hit_result = HitArea(point);
            }

            return hit_result;
        }

        /// <summary>
        /// Add a backout region
        /// </summary>
        /// <param name="backout">A markup represent a backout region</param>
        public void AddBackout(TakeoffPolygonBackoutMarkup backout)
        {
            if (backout == null)
                return;

            Backouts.Add(backout);
            // The hole is linked back to this polygon. The tessellation caches are cleared so that
            // the area and perimeter include it. The outline cache does not depend on holes.
            backout.Markup = this;
            ClearTessellationMask();
        }

        /// <summary>
        /// Remove a backout region
        /// </summary>
        /// <param name="backout">A markup represent a backout region</param>
        public void RemoveBackout(TakeoffPolygonBackoutMarkup backout)
        {
            int index = -1;
            for (int i = 0; i < Backouts.Count; ++i)
            {
                // Holes are matched by Id rather than by reference, so a different instance with
                // the same Id removes the stored one. The Markup link is cleared on the argument
                // that was passed in.
                if (backout.Id == Backouts[i].Id)
                {
                    index = i;
                    break;
                }
            }

            if (index != -1)
            {
                Backouts.RemoveAt(index);
                backout.Markup = null;
                ClearTessellationMask();
            }
        }

        /// <summary>
        /// \brief 设置临时的挖除区域
        /// \param backout 挖除区域的复制，不记录，仅用于绘制
        /// </summary>
        public void SetTempBackout(TakeoffPolygonBackoutMarkup backout)
        {
            // A null argument, or a parent with fewer than three points, clears the temporary
            // hole. It is used only for drawing and never affects the area or hit tests.
            if(backout == null || PointListSize < 3)
            {
                m_temp_backout = null;
                return;
            }
            m_temp_backout = backout;
        }
    }
}
