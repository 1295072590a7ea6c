// Engine stand-in: Autodesk.Pelvotor.Api.Interop.BackfaceCullingMode, which back faces a file's view
// culls (file options, performance).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum BackfaceCullingMode
    {
        kLcBfNone,
        kLcBfSurface,
        kLcBfTri,
    }
}
