// Host API stand-in: Rotation3D.ToAxisAndAngle (Autodesk.Pelvotor.Api.Rotation3D, partial), the axis and
// angle of the rotation's quaternion (the inverse of the axis-and-angle constructor). No rotation turns
// about +Z by zero.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Rotation3D
    {
        public AxisAndAngleResult ToAxisAndAngle()
        {
            double s = Math.Sqrt(A * A + B * B + C * C);
            if (s < 1e-12)
                return new AxisAndAngleResult(UnitVector3D.UnitZ, 0);
            return new AxisAndAngleResult(new UnitVector3D(A / s, B / s, C / s), 2 * Math.Atan2(s, D));
        }
    }
}
