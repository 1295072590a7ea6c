// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffPickGeometryLineSeg, a line segment of the picked 2D geometry.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffPickGeometryLineSeg
    {

    }
}
