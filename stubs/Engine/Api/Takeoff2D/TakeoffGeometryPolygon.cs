// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffGeometryPolygon, a polygon found in the sheet's 2D geometry (auto poly / bucket).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffGeometryPolygon
    {

    }
}
