// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffPickGeometryResult, the 2D geometry picked under the cursor (path figures).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffPickGeometryResult
    {

    }
}
