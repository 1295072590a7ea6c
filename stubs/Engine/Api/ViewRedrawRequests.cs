// Host API stand-in: Autodesk.Pelvotor.Api.ViewRedrawRequests, what a view is asked to redraw.
namespace Autodesk.Pelvotor.Api
{
    [System.Flags]
    public enum ViewRedrawRequests
    {
        eSection = 1,
        // The view's image shown again (the viewpoint dialogs ask for it after changing the view).
        Present = 2,
        Render = 4,
        Overlay = 8,
        OverlayRender = Overlay,
        Markup = 16,
        LayerRendering = 32,
        Custom = 64,
        All = ~0,
    }
}
