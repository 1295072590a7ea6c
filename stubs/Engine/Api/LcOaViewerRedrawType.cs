// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOaViewerRedrawType, what a viewer redraw request
// redraws (the lights browser asks for the content).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOaViewerRedrawType
    {
        Content
    }
}
