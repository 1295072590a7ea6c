// Host API stand-in: Autodesk.Pelvotor.Api.SavedViewpointAnimationSmoothing, how a viewpoint animation
// moves between its frames.
namespace Autodesk.Pelvotor.Api
{
    public enum SavedViewpointAnimationSmoothing
    {
        None,
        Synchronize,
        AccelerateDecelerate,
    }
}
