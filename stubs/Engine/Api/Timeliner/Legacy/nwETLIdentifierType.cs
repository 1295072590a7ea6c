// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Timeliner.nwETLIdentifierType, what a data source plug-in's project
// identifier is (a project the plug-in asks for itself).
namespace Autodesk.Pelvotor.Api.Interop.Timeliner
{
    public enum nwETLIdentifierType
    {
        nwETL_PROJECT_NAME,
    }
}
