// Host API stand-in: Autodesk.Pelvotor.Api.AnimationBehavior, how an animation attached to a TimeLiner
// task plays over the task's time.
namespace Autodesk.Pelvotor.Api
{
    public enum AnimationBehavior
    {
        ScaleToFrameRate,
        Clip_AtStartTime,
        Clip_AtEndTime,
    }
}
