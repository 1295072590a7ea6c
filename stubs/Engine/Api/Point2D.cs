// Host API stand-in: Autodesk.Pelvotor.Api.Point2D, a 2D point (the value an option or a VariantData
// of kind Point2D holds).
namespace Autodesk.Pelvotor.Api
{
    public partial class Point2D
    {
        public Point2D() { }

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as Point2D;
            return other != null && other.X == X && other.Y == Y;
        }

        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }

        public override string ToString() { return string.Format("({0}, {1})", X, Y); }
    }
}
