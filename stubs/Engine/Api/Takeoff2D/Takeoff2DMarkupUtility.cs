// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Takeoff2DMarkupUtility, the engine side of the 2D takeoff: a
// sheet transform as a 2D matrix, the markup points' stored form, a polygon's area, the sheet's viewports and
// paper, the drawing options, and the viewer calls (camera mapping, zoom, focus, GL state, picking). The
// stand-in's viewers have no camera or 2D geometry: window and camera space are the model plane, nothing
// zooms, and picking finds nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class Takeoff2DMarkupUtility
    {
        public static Matrix3 GetMatrix(Transform3D transform)
        {
            var matrix = new Matrix3();
            Point3D origin = transform.Apply(new Point3D(0, 0, 0));
            Point3D ex = transform.Apply(new Point3D(1, 0, 0));
            Point3D ey = transform.Apply(new Point3D(0, 1, 0));
            matrix.Set(0, 0, ex.X - origin.X);
            matrix.Set(0, 1, ex.Y - origin.Y);
            matrix.Set(1, 0, ey.X - origin.X);
            matrix.Set(1, 1, ey.Y - origin.Y);
            matrix.Set(2, 0, origin.X);
            matrix.Set(2, 1, origin.Y);
            return matrix;
        }

        /// <summary>The scale of the transform along X (the length the X unit vector maps to).</summary>
        public static double GetXScale(Transform3D transform)
        {
            Matrix3 m = GetMatrix(transform);
            return Math.Sqrt(m.Get(0, 0) * m.Get(0, 0) + m.Get(0, 1) * m.Get(0, 1));
        }

        public static byte[] SerializePoints(IReadOnlyList<Point2D> points)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(points.Count);
                foreach (Point2D point in points)
                {
                    writer.Write(point.X);
                    writer.Write(point.Y);
                }
                writer.Flush();
                return stream.ToArray();
            }
        }

        public static void DeSerializePoints(byte[] data, List<Point2D> points)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    double x = reader.ReadDouble();
                    double y = reader.ReadDouble();
                    points.Add(new Point2D(x, y));
                }
            }
        }

        /// <summary>The signed area of the polygon (positive when counter-clockwise).</summary>
        public static double CaculateArea(IReadOnlyList<Point2D> points)
        {
            double twice = 0.0;
            for (int i = 0; i < points.Count; i++)
            {
                Point2D p = points[i];
                Point2D q = points[(i + 1) % points.Count];
                twice += p.X * q.Y - q.X * p.Y;
            }
            return twice * 0.5;
        }

        /// <summary>The outline of a polygon; false (none built) in the stand-in, which has no geometry engine.</summary>
        public static bool GenerateOutline(IReadOnlyList<Point2D> input, List<Point2D> outline)
        {
            return false;
        }

        /// <summary>The sheet's viewports: the stand-in's sheets have none.</summary>
        public static ICollection<Takeoff2DViewport> GetViewports(Model model)
        {
            return new List<Takeoff2DViewport>();
        }

        /// <summary>The paper of the active sheet; null, as the stand-in's sheets have no paper.</summary>
        public static TakeoffPaperSize GetPaperSize(Document document)
        {
            return null;
        }

        // The drawing options: no option page sets them in the stand-in engine, so they stay at its defaults.
        public static bool IsOptionsChanged() { return false; }

        public static double GetSnapTolerance() { return 2.5; }

        public static Color GetHighlightColor() { return new Color(0.0, 0.0, 1.0); }

        public static Color GetLineColor() { return new Color(0.0, 0.7, 0.9); }

        public static int GetLineThickness() { return 1; }

        public static void SetFocusOnViewerWindow() { }

        public static void ZoomInCurViewOnBoundingBox(global::LcOaViewer viewer, Point2D minPoint, Point2D maxPoint, double factor, bool animate) { }

        public static void FocusOnBoundingBox(global::LcOaViewer viewer, Point2D minPoint, Point2D maxPoint) { }

        public static Point2D ModelToWindowSpace(global::LcOaViewer viewer, Point3D point)
        {
            return new Point2D(point.X, point.Y);
        }

        public static Point2D WindowToCameraSpace(global::LcOaViewer viewer, Point2D point)
        {
            return new Point2D(point.X, point.Y);
        }

        public static double WorldToWindowWidth(global::LcOaViewer viewer, double width)
        {
            return width;
        }

        public static void BeginGL(global::LcOaViewer viewer) { }

        public static void EndGL() { }

        public static void Vertex(Graphics graphics, Point2D point) { }

        public static void RectangleVertex(Graphics graphics, Point2D centre, double radius) { }

        // Picking and polygon finding in the sheet's 2D geometry: the stand-in engine has none, so nothing is
        // picked, no polygon is found and every fill reports failure.
        public static TakeoffPickGeometryResult PickGeometry(global::LcOaViewer viewer, int x, int y, double tolerance, List<Point2D> intersections)
        {
            return null;
        }

        public static TakeoffSnapModelResult PickPixel(global::LcOaViewer viewer, int x, int y, double tolerance)
        {
            return null;
        }

        public static void GetTwoOffsetForSnappingTriangle(global::LcOaViewer viewer, TakeoffSnapModelResult snap, TakeoffVectorPair pair)
        {
        }

        public static void GeneratePolygonInRect(global::LcOaViewer viewer, Point2D minPoint, Point2D maxPoint, bool traceShortestPath,
            List<TakeoffGeometryPolygon> minPolygons, List<TakeoffGeometryPolygon> maxPolygons, List<TakeoffPickGeometryLineSeg> lineSegments,
            bool connectedPolygons, bool offsetPolygons, double tolerance, ref object failMessage)
        {
        }

        public static void GetAllClosedFigures(global::LcOaViewer viewer, Point2D minPoint, Point2D maxPoint, bool closedOnly, bool traceShortestPath,
            List<TakeoffGeometryPathFigure> figures)
        {
        }

        public static bool GeneratePolygonByPoint(global::LcOaViewer viewer, Point2D point, List<Point2D> polygon,
            List<TakeoffPickGeometryLineSeg> lineSegments, bool convexHull, double tolerance)
        {
            return false;
        }

        public static bool GeneratePolygonByPath(global::LcOaViewer viewer, List<Point2D> path, List<TakeoffGeometryPolygon> maxPolygons,
            List<TakeoffPickGeometryLineSeg> lineSegments, bool convexHull, double tolerance)
        {
            return false;
        }

        public static bool GenerateMaxPolygons(List<TakeoffGeometryPolygon> polygons, List<TakeoffGeometryPolygon> maxPolygons, bool convexHull, double tolerance)
        {
            return false;
        }
    }
}
