// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Matrix3, the 3x3 (2D homogeneous) matrix of the engine's 2D takeoff API.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class Matrix3
    {

    }
}
