/*
 * Wraps a Graphics and its View behind ITakeoffGraphics, forwarding most calls unchanged and
 * adding helpers that size things in screen pixels. The camera-space size of one pixel is measured
 * once in the constructor and never refreshed, so vertex sizes derived from it match the view as
 * it was at construction. Line widths given in world units are converted to window widths through
 * the viewer. Polylines and rounded rectangles are built from single line segments, while Polygon
 * feeds its points to the complex-polygon tessellator as one contour.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System.Collections.Generic;


namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
public class TakeoffGraphics : ITakeoffGraphics {
    /// <summary>
    /// This constructor always uses OverlayRenderLevel.All.
    /// </summary>
    public TakeoffGraphics(Graphics g, View view)
      : this(g, view, OverlayRenderLevel.All) { }

    /// <summary>
    /// Camera-space length of one window pixel; only the constructor sets it.
    /// </summary>
    private double m_pixel_size = 1.0;

    public TakeoffGraphics(Graphics g, View view, OverlayRenderLevel level) {
      m_graphics = g;
      m_view = view;
      m_pixel_size = GetPixelSize(view);
      this.RenderLevel = level;
    }

    public static double GetPixelSize(View view) {
      int w = view.Width;
      int h = view.Height;

      // Window coordinates here are fractions of the view, so the centre is at (0.5, 0.5) and
      // 1.0/w is one pixel across.
      Point2D p1 = new Point2D(0.5, 0.5);
      p1 = Takeoff2DMarkupUtility.WindowToCameraSpace(view.Viewer, p1);

      Point2D p2 = new Point2D(0.5 + (1.0 / w), 0.5 + (1.0 / h));
      p2 = Takeoff2DMarkupUtility.WindowToCameraSpace(view.Viewer, p2);

      // The value is the mean of the X and Y steps. For example, if a one-pixel step maps to 0.02
      // in X and 0.03 in Y, the result is 0.025. A zero Width or Height makes the step infinite.
      return (System.Math.Abs(p2.X - p1.X) + System.Math.Abs(p2.Y - p1.Y)) / 2;
    }

    public View View {
      get { return m_view; }
    }

    public void BeginGL() {
      Takeoff2DMarkupUtility.BeginGL(m_view.Viewer);
    }

    public void EndGL() {
      Takeoff2DMarkupUtility.EndGL();
    }

    public int WindowHeight {
      get { return m_graphics.WindowHeight; }
    }

    public int WindowWidth {
      get { return m_graphics.WindowWidth; }
    }

    public Point2D WindowToCameraSpace(Point2D pt) {
      return Takeoff2DMarkupUtility.WindowToCameraSpace(m_view.Viewer, pt);
    }

    public double PixelSize {
      get { return m_pixel_size; }
    }

    public OverlayRenderLevel RenderLevel {
      get; private set;
    }

    public bool IsHighlightLevel {
      get {
        // This is true only when RenderLevel has no bits outside Highlight, so a level of zero
        // also counts.
        return (RenderLevel & OverlayRenderLevel.Highlight) == RenderLevel;
      }
    }

    public void DrawVertex(Point2D centre_point, bool filled) {
      // The vertex size is given in pixels and is scaled to camera units. For example, a
      // VertexSize of 8 with a PixelSize of 0.5 gives 4.
      double big_pixel_size_vertex = Takeoff2DDrawOptions.instance.VertexSize * PixelSize;
      // Width 1 and a solid stipple are set here and stay set for later drawing.
      this.LineWidth(1.0);
      this.LineStipple(0, 0xFFFF);
      if (filled) {
        double radius = big_pixel_size_vertex * 0.5;
        Takeoff2DMarkupUtility.RectangleVertex(m_graphics, centre_point, radius);
      } else {
        double line_width = Takeoff2DDrawOptions.instance.LinePixelWidth * PixelSize;
        // An outlined vertex grows by one line width. With the numbers above and a LinePixelWidth
        // of 2, the radius is 2 + 1 = 3 instead of the filled radius of 2.
        double radius = big_pixel_size_vertex * 0.5f + line_width;
        Takeoff2DMarkupUtility.RectangleVertex(m_graphics, centre_point, radius);
      }
    }

    public void BeginComplexPolygon(VertexProperties vertex_properties) {
      m_graphics.BeginComplexPolygon(vertex_properties);
    }

    public void BeginComplexPolygonContour() {
      m_graphics.BeginComplexPolygonContour();
    }

    public void BeginModelContext() {
      m_graphics.BeginModelContext();
    }

    public void BeginPolygon(VertexProperties vertex_properties) {
      m_graphics.BeginPolygon(vertex_properties);
    }

    public void BeginUserContext() {
      m_graphics.BeginUserContext();
    }

    public void BeginWindowContext() {
      m_graphics.BeginWindowContext();
    }

    public void Bitmap(int index, Point2D origin, double alpha) {
      m_graphics.Bitmap(index, origin, alpha);
    }

    public void Bitmap(int index, Point2D origin, uint width, uint height, double alpha) {
      m_graphics.Bitmap(index, origin, width, height, alpha);
    }

    public void Circle(Point2D centre, double radius, bool filled) {
      m_graphics.Circle(centre, radius, filled);
    }

    public void Color(Color colorValue, double alphaValue) {
      m_graphics.Color(colorValue, alphaValue);
    }

    public void EndComplexPolygon() {
      m_graphics.EndComplexPolygon();
    }

    public void EndComplexPolygonContour() {
      m_graphics.EndComplexPolygonContour();
    }

    public void SetPolygonTessWindingRule(TessellationWindingRule rule) {
      m_graphics.PolygonTessellationWindingRule = rule;
    }

    public TessellationWindingRule GetPolygonTessWindingRule() {
      return m_graphics.PolygonTessellationWindingRule;
    }


    public void EndModelContext() {
      m_graphics.EndModelContext();
    }

    public void EndPolygon() {
      m_graphics.EndPolygon();
    }

    public void EndUserContext() {
      m_graphics.EndUserContext();
    }

    public void EndWindowContext() {
      m_graphics.EndWindowContext();
    }

    public void Line(Point2D point1, Point2D point2) {
      m_graphics.Line(point1, point2);
    }

    public void LineStipple(int factor, ushort pattern) {
      m_graphics.LineStipple(factor, pattern);
    }

    public void LineWidth(double width) {
      m_graphics.LineWidth(width);
    }

    public void WorldLineWidth(double width) {
      // The viewer converts the world width to a window width, which the graphics line width
      // expects.
      double line_width = Takeoff2DMarkupUtility.WorldToWindowWidth(m_view.Viewer, width);
      m_graphics.LineWidth(line_width);
    }

    /// <summary>
    /// This overload also hands back the converted window width through window_width.
    /// </summary>
    public void WorldLineWidth(double width, ref double window_width) {
      window_width = Takeoff2DMarkupUtility.WorldToWindowWidth(m_view.Viewer, width);
      m_graphics.LineWidth(window_width);
    }

    public void Polyline(IReadOnlyList<Point2D> points, bool closed) {
      // Each consecutive pair of points is drawn as a separate line, so a single point draws
      // nothing.
      Point2D last_point = null;
      foreach (Point2D point in points) {
        if (last_point == null)
          last_point = point;
        else {
          m_graphics.Line(last_point, point);
          last_point = point;
        }
      }
      if (closed) {
        // Closing adds one segment from the last point back to the first, so it needs at least one
        // point because it reads points[0].
        m_graphics.Line(points[0], points[points.Count - 1]);
      }
    }

    /// <summary>
    /// The default drawing of polyline does not round the point in two-directions.
    /// </summary>
    public void PolylineWithRound(IReadOnlyList<Point2D> points, bool closed) {
      // The points are copied into a Point2DList, with the first point repeated to close the
      // shape, and sent in one Polyline2D call.
      Point2DList pl = new Point2DList();
      foreach (Point2D point in points) {
        pl.Add(point);
      }
      if (closed) {
        pl.Add(points[0]);
      }
      m_graphics.Polyline2D(pl);
    }

    public void Polygon(IReadOnlyList<Point2D> points) {
      int count = points.Count;
      // Fewer than three points cannot enclose an area, so nothing is drawn.
      if (count <= 2) { return; }
      int index = 0;
      // A single contour goes through the complex-polygon path, so the tessellator divides the
      // outline into fillable pieces.
      m_graphics.BeginComplexPolygon(0);
      m_graphics.BeginComplexPolygonContour();
      Point3D temp_vertex = null;
      for (index = 0; index < count; index++) {
        Point2D cur_point = points[index];
        // Every vertex gets the same fixed depth of -1.001.
        temp_vertex = new Point3D(cur_point.X, cur_point.Y, -1.001);
        m_graphics.Vertex(temp_vertex);
      }
      m_graphics.EndComplexPolygonContour();
      m_graphics.EndComplexPolygon();
    }

    public void Point(Point2D point) {
      m_graphics.Point(point);
    }

    public void Rectangle(Point2D bottomLeft, Point2D topRight, bool filled) {
      m_graphics.Rectangle(bottomLeft, topRight, filled);
    }

    public void TextureCoord(Point2D tex_coord) {
      m_graphics.TextureCoordinate(tex_coord);
    }

    public void Triangle(Point2D point1, Point2D point2, Point2D point3, bool filled) {
      m_graphics.Triangle(point1, point2, point3, filled);
    }

    /// <summary>
    /// A 2D vertex goes through Takeoff2DMarkupUtility, while the 3D overload goes straight to the
    /// graphics.
    /// </summary>
    public void Vertex(Point2D coord) {
      Takeoff2DMarkupUtility.Vertex(m_graphics, coord);
    }

    public void Vertex(Point3D coord) {
      m_graphics.Vertex(coord);
    }

    public void SetTexture(int image_id) {
      m_graphics.SetTexture(image_id);
    }

    public void Rectangle(Point2D bottomLeft, Point2D topRight, bool filled, double corner_radius = 0) {
      // A radius within 1e-10 of zero is treated as square corners and drawn by the plain
      // rectangle call.
      if (System.Math.Abs(corner_radius) < 1e-10) {
        m_graphics.Rectangle(bottomLeft, topRight, filled);
        return;
      }
      // Each corner is cut by a straight chamfer, giving eight points in counter-clockwise order.
      // For example, (0,0) to (10,4) with a radius of 1 gives (0,1), (1,0), (9,0), (10,1), (10,3),
      // (9,4), (1,4), (0,3).
      List<Point2D> points = new List<Point2D>(8);
      Point2D pt = new Point2D(bottomLeft.X, bottomLeft.Y + corner_radius);
      points.Add(pt);
      pt = new Point2D(bottomLeft.X + corner_radius, bottomLeft.Y);
      points.Add(pt);
      pt = new Point2D(topRight.X - corner_radius, bottomLeft.Y);
      points.Add(pt);
      pt = new Point2D(topRight.X, bottomLeft.Y + corner_radius);
      points.Add(pt);
      pt = new Point2D(topRight.X, topRight.Y - corner_radius);
      points.Add(pt);
      pt = new Point2D(topRight.X - corner_radius, topRight.Y);
      points.Add(pt);
      pt = new Point2D(bottomLeft.X + corner_radius, topRight.Y);
      points.Add(pt);
      pt = new Point2D(bottomLeft.X, topRight.Y - corner_radius);
      points.Add(pt);

      // This path draws only the closed outline through Polyline.
      Polyline(points, true);
    }

    /// <summary>
    /// Set once in the constructor; every forwarded call goes to these.
    /// </summary>
    View m_view;
    Graphics m_graphics;
}
}
