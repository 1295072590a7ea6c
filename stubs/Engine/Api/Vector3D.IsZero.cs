// Host API stand-in: Autodesk.Pelvotor.Api.Vector3D.IsZero, which the Animator's transform dialog reads.
namespace Autodesk.Pelvotor.Api
{
    public partial class Vector3D
    {
        public bool IsZero { get { return X == 0 && Y == 0 && Z == 0; } }
    }

    public partial class Color
    {
        public static Color Black { get { return new Color(0, 0, 0); } }
    }
}
