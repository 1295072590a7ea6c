// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUResourceSearchDir, the newer name of the resource store's
// search directories (036 LcUResource.SearchDir).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUResourceSearchDir
    {
        LcUResourceSearchDirRoaming = 0,
        LcUResourceSearchDirInstall = 5
    }
}
