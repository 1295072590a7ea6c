/*
 * Draws a takeoff markup as an open polyline, or as a closed loop when its type is Perimeter.
 * Drawing shows the committed points plus a rubber-band segment from the last point to CursorPos.
 * Hit testing rejects points outside the padded bounding box, then tries vertices before segments,
 * using the tolerance from the shared Takeoff2DDrawOptions. The length is measured in model space,
 * and that one value fills both the model-length and the model-perimeter takeoff variables.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    public class TakeoffPolylineMarkup : Takeoff2DMarkup
    {
        /// <summary>
        /// Starts as an open polyline with no cursor preview. SetType can later switch it to
        /// Perimeter, which is what ClosePerimeter checks.
        /// </summary>
        public TakeoffPolylineMarkup(long id) : base(id)
        {
            Type = MarkupType.Polyline;
            CursorPos = null;
        }

        public override void Draw(ITakeoffGraphics graphics, bool editing, bool previewing)
        {
            if (!Visible)
            {
                return;
            }
            DrawPerimeter(graphics, editing, previewing);
            DrawVertices(graphics, editing, previewing);
        }

        public override void SetType(MarkupType type)
        {
            Type = type;
        }

        /// <summary>
        /// Only the Perimeter type closes the loop, for drawing, hit testing and length. Every
        /// other type is treated as open.
        /// </summary>
        public bool ClosePerimeter { get => Type == MarkupType.Perimeter; }

        /// <summary>
        /// First draws the preview segment to CursorPos when there is at least one point and a
        /// cursor position, then draws the polyline once there are two or more points. For colour,
        /// previewing wins over editing, and NWColor is used otherwise.
        /// </summary>
        protected override void DrawPerimeter(ITakeoffGraphics graphics, bool editing, bool previewing)
        {
            var count = PointList.Count;
            if (count > 0 && CursorPos != null)
            {
                graphics.WorldLineWidth(GetLineThickness(PointList));
                graphics.Color(previewing ? PreviewColor : editing ? EditingColor : NWColor, 1.0);
                graphics.LineStipple(0, ushort.MaxValue);
                graphics.Line(PointList[count - 1], CursorPos);
            }

            if (count > 1)
            {
                double minThickness = 0.0;
                // This overload reports minThickness. PolylineWithRound is used only for a markup
                // that is not selected, edited or previewed and whose minThickness exceeds 4.0.
                graphics.WorldLineWidth(GetLineThickness(PointList), ref minThickness);
                graphics.Color(previewing ? PreviewColor : editing ? EditingColor : NWColor, 1.0);
                graphics.LineStipple(0, ushort.MaxValue);

                if (Selected || editing || previewing || minThickness <= 4.0)
                {
                    graphics.Polyline(PointList, ClosePerimeter);
                }
                else
                {
                    graphics.PolylineWithRound(PointList, ClosePerimeter);
                }
            }
        }

        /// <summary>
        /// Both overrides reuse the full drawing with editing forced off and always report success.
        /// </summary>
        protected override bool DrawLine(ITakeoffGraphics graphics, bool previewing)
        {
            DrawPerimeter(graphics, false, previewing);
            return true;
        }

        protected override bool DrawVertex(ITakeoffGraphics graphics, bool previewing)
        {
            DrawVertices(graphics, false, previewing);
            return true;
        }

        /// <summary>
        /// The length is computed once and written to whichever of the two variables the collection
        /// contains; Find returning -1 skips that variable. With create true the value is
        /// initialized, otherwise updated. It always returns true.
        /// </summary>
        public override bool FillTakeoffVariableCollection(TakeoffVariableCollection collection, bool create)
        {
            var length = CalculateLength();
            var findResult = collection.Find(TakeoffUtilities.TakeoffProperty_ModelLength);
            if (findResult != -1)
            {
                var item = collection.GetItem(findResult);
                if (create)
                {
                    InitVariableValue(item, length);
                }
                else
                {
                    UpdateVariableValue(item, length);
                }
            }

            findResult = collection.Find(TakeoffUtilities.TakeoffProperty_ModelPerimeter);
            if (findResult != -1)
            {
                var item = collection.GetItem(findResult);
                if (create)
                {
                    InitVariableValue(item, length);
                }
                else
                {
                    UpdateVariableValue(item, length);
                }
            }

            return true;
        }

        /// <summary>
        /// Compares squared distances with the squared tolerance, so no square root is needed. The
        /// nearest vertex inside the tolerance wins, and with strict "&lt;" a tie keeps the earlier
        /// index. Example: a tolerance of 5 gives 25, and squared distances 30, 16 and 9 pick index
        /// 2.
        /// </summary>
        private HitTestResult HitVertices(Point2D point)
        {
            var maxTolDist = Takeoff2DDrawOptions.instance.MaxTolerancePixelSize * Takeoff2DDrawOptions.instance.MaxTolerancePixelSize;

            double minTolDist = 0;
            Point2D targetPoint = null;
            int index = 0;
            int i = 0;
            foreach (var pp in PointList)
            {
                var squareDistance = Takeoff2DAlg.SquareDistance(point, pp);
                if (squareDistance <= maxTolDist)
                {
                    if (targetPoint == null || squareDistance < minTolDist)
                    {
                        targetPoint = pp;
                        minTolDist = squareDistance;
                        index = i;
                    }
                }

                i++;
            }

            if (targetPoint != null)
            {
                return new HitTestResult { Position = targetPoint, Type = HitType.Vertex, Index = index, Markup = this };
            }
            return null;
        }

        /// <summary>
        /// Open shapes are tested as they are. Closed ones are tested on a copy with the first
        /// point appended, so the closing segment can be hit too.
        /// </summary>
        private HitTestResult HitSegments(Point2D point)
        {
            HitTestResult result = null;

            if (!ClosePerimeter)
            {
                result = Takeoff2DAlg.PointOnPolyline(point, PointList, Takeoff2DDrawOptions.instance.MaxTolerancePixelSize);
                if (result != null)
                {
                    result.Markup = this;
                }
            }
            else
            {
                var pointList = new System.Collections.Generic.List<Point2D>();
                pointList.AddRange(PointList);
                pointList.Add(PointList[0]);

                result = Takeoff2DAlg.PointOnPolyline(point, pointList, Takeoff2DDrawOptions.instance.MaxTolerancePixelSize);
                if (result != null)
                {
                    result.Markup = this;
                    // A vertex hit on the appended copy of the first point is mapped back to 0.
                    // Example: 4 points make a 5-point copy, and index 4 becomes 0.
                    if (result.Type == HitType.Vertex && result.Index == pointList.Count - 1)
                    {
                        result.Index = 0;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Hidden markups and Face requests never hit. Vertex hits take priority, and segments are
        /// tested only when no vertex matched and the Segment flag is set.
        /// </summary>
        public override HitTestResult HitTest(Point2D point, HitType type)
        {
            if (!Visible)
            {
                return null;
            }

            if (type == HitType.Face)
            {
                return null;
            }

            // The box is seeded with the first point and then grown over all points. Contains pads
            // it by the tolerance, so near-edge clicks reach the exact tests.
            var box = new BoundingBox2D(GetPoint(0));
            foreach (var p in PointList)
            {
                box.Add(p);
            }

            if (!box.Contains(point, Takeoff2DDrawOptions.instance.MaxTolerancePixelSize))
            {
                return null;
            }

            HitTestResult result = null;
            if (type.HasFlag(HitType.Vertex))
            {
                result = HitVertices(point);
            }

            if (result == null && type.HasFlag(HitType.Segment))
            {
                result = HitSegments(point);
            }

            return result;
        }

        public override void SetRectEndPoint(Point2D point)
        {
            base.SetRectEndPoint(point);
        }

        /// <summary>
        /// Returns 0 when the points cannot be converted to model space. It sums consecutive
        /// distances, and a closed shape with more than two points adds the closing segment.
        /// Example: (0,0), (3,0), (3,4) give 7 when open and 12 when closed. A two-point closed
        /// shape is not doubled.
        /// </summary>
        private double CalculateLength()
        {
            double result = 0;
            System.Collections.Generic.IReadOnlyList<Point2D> points = null;
            if (!ConvertPointsToModelSpace(PointList, out points))
            {   
                return result;
            }

            Point2D previous = null;
            foreach (var point in points)
            {
                if (previous == null)
                {
                    previous = point;
                    continue;
                }

                result += point.DistanceTo(previous);
                previous = point;
            }

            if (ClosePerimeter && points.Count > 2)
            {
                result += points[0].DistanceTo(points[points.Count - 1]);
            }
            return result;
        }
    }
}
