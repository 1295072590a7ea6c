// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Tessellation, the engine's polygon tessellator (2D takeoff).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class Tessellation
    {

    }
}
