// Host API stand-in: Point2D.DistanceTo, the distance between two points, and its coordinates by index (0: X, 1: Y).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Point2D
    {
        public double this[int index] { get { return index == 0 ? X : Y; } }

        public double DistanceTo(Point2D other)
        {
            return Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));
        }
    }
}
