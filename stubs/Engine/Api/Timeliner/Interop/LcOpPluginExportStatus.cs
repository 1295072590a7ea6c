// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpPluginExportStatus, the outcome of an engine export.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpPluginExportStatus
    {
        eExportSucceeded,
        eExportFailed,
        eExportSkipped,
        eExportRequiresSave,
        eExportInputFailure,
    }
}
