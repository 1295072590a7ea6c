// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Takeoff2DViewport, a viewport of a 2D sheet (its box and its model transform).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class Takeoff2DViewport
    {

    }
}
