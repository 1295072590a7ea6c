// Host API stand-in: Autodesk.Pelvotor.Api.ViewChange, how a view takes a new viewpoint (at once, or
// jumping with the change recorded).
namespace Autodesk.Pelvotor.Api
{
    public enum ViewChange
    {
        JumpCut,
        JumpTo,
    }
}
