// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Point3DList, a list of points handed to the engine's tessellator.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class Point3DList
    {

    }
}
