// Host API stand-in: Autodesk.Pelvotor.Api.ViewRedrawRequests, what a view is asked to redraw.
namespace Autodesk.Pelvotor.Api
{
    [System.Flags]
    public enum ViewRedrawRequests
    {
        eSection = 1,
        All = ~0,
    }
}
