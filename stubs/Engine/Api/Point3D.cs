// Host API stand-in: Autodesk.Pelvotor.Api.Point3D, a 3D position value.
namespace Autodesk.Pelvotor.Api
{
    public class Point3D
    {
        public Point3D()
        {
        }

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        public Vector3D ToVector3D()
        {
            return new Vector3D(X, Y, Z);
        }
    }
}
