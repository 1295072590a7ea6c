// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUResourceSearchDir, the newer name of the resource store's
// search directories (036 LcUResource.SearchDir).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUResourceSearchDir
    {
        LcUResourceSearchDirRoaming = 0,
        LcUResourceSearchDirInstall = 5,
        eLcUResourceSearchDataApp = 0,  // the user's data directory (takeoff catalogs)
        eLcUResourceSearchDataOld = 6,  // an earlier version's data directory: none here
        eLcUResourceSearchDataAll = 9,  // every directory (a flag of OpenSection)
    }
}
