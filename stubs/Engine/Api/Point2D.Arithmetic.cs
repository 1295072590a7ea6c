// Host API stand-in: Autodesk.Pelvotor.Api.Point2D, the arithmetic the 2D takeoff's bounding box does.
namespace Autodesk.Pelvotor.Api
{
    public partial class Point2D
    {
        public static Point2D Origin { get; } = new Point2D(0, 0);

        public Point2D Clone() { return new Point2D(X, Y); }

        public Point2D Add(Point2D other) { return new Point2D(X + other.X, Y + other.Y); }

        public Point2D Add(double dx, double dy) { return new Point2D(X + dx, Y + dy); }

        public Point2D Add(double d) { return new Point2D(X + d, Y + d); }

        public Vector2D Subtract(Point2D other) { return new Vector2D(X - other.X, Y - other.Y); }

        public Point2D Subtract(double d) { return new Point2D(X - d, Y - d); }

        public Point2D Multiply(double factor) { return new Point2D(X * factor, Y * factor); }
    }
}
