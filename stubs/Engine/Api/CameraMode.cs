// Engine stand-in: Autodesk.Pelvotor.Api.Interop.CameraMode, whether a viewer looks from the avatar's eyes
// or from behind it (LcNvViewer Get/SetCameraMode).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum CameraMode
    {
        FirstPerson,
        ThirdPerson,
    }
}
