// Host API stand-in: Autodesk.Pelvotor.Api.UnitVector3D, a direction normalised on construction.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class UnitVector3D : Vector3D
    {
        public UnitVector3D(double x, double y, double z)
            : base(x / Norm(x, y, z), y / Norm(x, y, z), z / Norm(x, y, z))
        {
        }

        public UnitVector3D(Vector3D vector)
            : this(vector.X, vector.Y, vector.Z)
        {
        }

        private static double Norm(double x, double y, double z)
        {
            double length = Math.Sqrt(x * x + y * y + z * z);
            if (length == 0.0)
                throw new ArgumentException("A unit vector needs a non-zero direction");
            return length;
        }
    }
}
