// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffGeometryPathFigure, a path figure (segments of points) of the sheet's 2D geometry.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffGeometryPathFigure
    {

    }
}
