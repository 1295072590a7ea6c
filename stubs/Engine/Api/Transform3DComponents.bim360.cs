// Host API stand-in: Autodesk.Pelvotor.Api.Transform3DComponents.ScaleOrientation. The stand-in's
// Factor scales along the axes, so the orientation of the scale is the identity rotation.
namespace Autodesk.Pelvotor.Api
{
    public partial class Transform3DComponents
    {
        public Rotation3D ScaleOrientation { get { return new Rotation3D(); } }
    }
}
