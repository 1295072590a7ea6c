// Host API stand-in: Autodesk.Pelvotor.Api.ClipPlaneState, whether a section plane has been placed yet.
namespace Autodesk.Pelvotor.Api
{
    public enum ClipPlaneState
    {
        ClipPlaneStateInitial,
        ClipPlaneStatePlaced,
    }
}
