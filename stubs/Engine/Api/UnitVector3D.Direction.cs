// Host API stand-in: UnitVector3D.DirectionEquals, whether two unit vectors point the same way (file
// options orientation matches the up vector against the axes), and the vector as a plain Vector3D.
namespace Autodesk.Pelvotor.Api
{
    public partial class UnitVector3D
    {
        public bool DirectionEquals(UnitVector3D other)
        {
            return Dot(other) >= 1.0 - 1e-9;
        }

        public Vector3D ToVector3D()
        {
            return new Vector3D(X, Y, Z);
        }
    }
}
