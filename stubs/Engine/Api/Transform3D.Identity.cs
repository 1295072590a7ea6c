// Host API stand-in: Transform3D.CreateIdentity (Autodesk.Pelvotor.Api.Transform3D, partial).
namespace Autodesk.Pelvotor.Api
{
    public partial class Transform3D
    {
        public static Transform3D CreateIdentity()
        {
            return new Transform3D();
        }
    }
}
