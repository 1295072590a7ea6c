// Host API stand-in: the orientation of a transform's scale axes (Transform3DComponents, partial), which
// the units and transform dialog carries through unchanged; the stand-in's factoring gives the identity.
namespace Autodesk.Pelvotor.Api
{
    public partial class Transform3DComponents
    {
        public Rotation3D ScaleOrientation { get; set; } = new Rotation3D();
    }
}
