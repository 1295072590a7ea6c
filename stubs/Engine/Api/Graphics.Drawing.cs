// Engine stand-in: the drawing calls of Autodesk.Pelvotor.Api.Graphics that the 2D takeoff draws its markups
// with (contexts, colour, lines, polygons, bitmaps, textures). The stand-in renders nothing: each call is
// taken and dropped; only the tessellation winding rule set is read back.
namespace Autodesk.Pelvotor.Api
{
    public partial class Graphics
    {
        public int WindowWidth { get; set; }

        public int WindowHeight { get; set; }

        public TessellationWindingRule PolygonTessellationWindingRule { get; set; }

        public void BeginModelContext() { }
        public void EndModelContext() { }
        public void BeginUserContext() { }
        public void EndUserContext() { }
        public void BeginWindowContext() { }
        public void EndWindowContext() { }
        public void BeginPolygon(VertexProperties properties) { }
        public void EndPolygon() { }
        public void BeginComplexPolygon(VertexProperties properties) { }
        public void BeginComplexPolygonContour() { }
        public void EndComplexPolygonContour() { }
        public void EndComplexPolygon() { }
        public void Bitmap(int index, Point2D origin, double alpha) { }
        public void Bitmap(int index, Point2D origin, uint width, uint height, double alpha) { }
        public void Circle(Point2D centre, double radius, bool filled) { }
        public void Color(Color color, double alpha) { }
        public void Line(Point2D point1, Point2D point2) { }
        public void LineStipple(int factor, ushort pattern) { }
        public void LineWidth(double width) { }
        public void Polyline2D(Point2DList points) { }
        public void Point(Point2D point) { }
        public void Rectangle(Point2D bottomLeft, Point2D topRight, bool filled) { }
        public void TextureCoordinate(Point2D coordinate) { }
        public void Triangle(Point2D point1, Point2D point2, Point2D point3, bool filled) { }
        public void Vertex(Point2D point) { }
        public void Vertex(Point3D point) { }
        public void SetTexture(int imageId) { }
    }
}
