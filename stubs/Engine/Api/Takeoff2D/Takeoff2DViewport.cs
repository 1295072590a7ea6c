// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Takeoff2DViewport, a viewport of a 2D sheet: its box on the
// sheet and the transform from the sheet into the model it shows.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class Takeoff2DViewport
    {
        public Takeoff2DViewport(Point2D minPoint, Point2D maxPoint, Matrix3 transform)
        {
            MinPoint = minPoint;
            MaxPoint = maxPoint;
            Transform = transform;
        }

        public Point2D MinPoint { get; private set; }

        public Point2D MaxPoint { get; private set; }

        public Matrix3 Transform { get; private set; }
    }
}
