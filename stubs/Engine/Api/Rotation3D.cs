// Host API stand-in: Autodesk.Pelvotor.Api.Rotation3D, a rotation kept as a unit quaternion. Euler angles
// (radians) apply about X, then Y, then Z.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class Rotation3D
    {
        public Rotation3D()
            : this(0.0, 0.0, 0.0, 1.0)
        {
        }

        public Rotation3D(double a, double b, double c, double d)
        {
            A = a;
            B = b;
            C = c;
            D = d;
        }

        public double A { get; private set; }
        public double B { get; private set; }
        public double C { get; private set; }
        public double D { get; private set; }

        public static Rotation3D CreateFromEulerAngles(double x, double y, double z)
        {
            double cx = Math.Cos(x / 2), sx = Math.Sin(x / 2);
            double cy = Math.Cos(y / 2), sy = Math.Sin(y / 2);
            double cz = Math.Cos(z / 2), sz = Math.Sin(z / 2);
            return new Rotation3D(
                sx * cy * cz - cx * sy * sz,
                cx * sy * cz + sx * cy * sz,
                cx * cy * sz - sx * sy * cz,
                cx * cy * cz + sx * sy * sz);
        }

        public EulerAngleResult ToEulerAngles()
        {
            double x = Math.Atan2(2 * (D * A + B * C), 1 - 2 * (A * A + B * B));
            double sinY = 2 * (D * B - C * A);
            double y = Math.Abs(sinY) >= 1 ? Math.PI / 2 * Math.Sign(sinY) : Math.Asin(sinY);
            double z = Math.Atan2(2 * (D * C + A * B), 1 - 2 * (B * B + C * C));
            return new EulerAngleResult(x, y, z);
        }
    }
}
