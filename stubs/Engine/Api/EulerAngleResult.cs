// Host API stand-in: Autodesk.Pelvotor.Api.EulerAngleResult, the X/Y/Z angles (radians) of a rotation.
namespace Autodesk.Pelvotor.Api
{
    public class EulerAngleResult
    {
        public EulerAngleResult(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
    }
}
