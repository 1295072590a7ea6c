// Engine stand-in: Autodesk.Pelvotor.Api.Interop.SnapModelType, what a snap onto the model's 2D geometry hit.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum SnapModelType
    {
        Point,
        PointFromPoint,
        PointFromFace,
        PointFromVertexOrLine,
        Line,
        LineFromLine,
        LineFromSecondPoint,
        Edge,
        DegenerateEdge,
        Face,
        BoundingBoxCorner,
        TriangleMark
    }
}
