// Host API stand-in: Autodesk.Pelvotor.Api.Vector2D, the difference of two 2D points.
namespace Autodesk.Pelvotor.Api
{
    public class Vector2D
    {
        public Vector2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }

        public Point2D ToPoint2D() { return new Point2D(X, Y); }
    }
}
