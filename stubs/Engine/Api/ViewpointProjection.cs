// Host API stand-in: Autodesk.Pelvotor.Api.ViewpointProjection, how a viewpoint projects.
namespace Autodesk.Pelvotor.Api
{
    public enum ViewpointProjection
    {
        Perspective,
        Orthographic,
    }
}
