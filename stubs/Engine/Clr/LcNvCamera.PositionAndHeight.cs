// Engine stand-in: the camera's position and view direction, and its height field (PelvoTor.clr.LcNvCamera,
// partial). The height field is the double at byte 72, which GetHeightField reads.
namespace PelvoTor.clr
{
    public partial class LcNvCamera
    {
        public unsafe Autodesk.Pelvotor.Api.Point3D GetPosition() { return CameraSide.Of(Handle.ToPointer()).Position; }

        public unsafe Autodesk.Pelvotor.Api.UnitVector3D ViewDir() { return CameraSide.Of(Handle.ToPointer()).ViewDir; }

        public unsafe void SetHeightField(double height)
        {
            nwiRuntimeChecks(false);
            *(double*)((byte*)Handle.ToPointer() + 72) = height;
        }
    }
}
