// Engine stand-in: turning the camera to look along a direction (PelvoTor.clr.LcNvCamera, partial).
namespace PelvoTor.clr
{
    public partial class LcNvCamera
    {
        public unsafe void AlignDirection(Autodesk.Pelvotor.Api.Vector3D direction)
        {
            if (direction.Length > 0)
                CameraSide.Of(Handle.ToPointer()).ViewDir = direction.Normalize();
        }
    }
}
