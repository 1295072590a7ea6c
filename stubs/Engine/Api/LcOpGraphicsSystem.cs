// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpGraphicsSystem, the graphics system a document
// draws with; the rendering plug-in switches to the one its renderer needs.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpGraphicsSystem
    {
        ElementGraphicsSystem_ARX = 1
    }
}
