// Host API stand-in: Autodesk.Pelvotor.Api.AxisAndAngleResult, a rotation given as the axis it turns
// about and the angle (radians) it turns through.
namespace Autodesk.Pelvotor.Api
{
    public class AxisAndAngleResult
    {
        public AxisAndAngleResult(UnitVector3D axis, double angle)
        {
            Axis = axis;
            Angle = angle;
        }

        public UnitVector3D Axis { get; }
        public double Angle { get; }
    }
}
