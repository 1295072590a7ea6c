// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTlCsvExportSWIG, the engine's TimeLiner CSV writer.
// Plain: the engine's writer is not here, so no export is available and an export fails.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcTlCsvExportSWIG
    {
        public static bool IsExportAvailable()
        {
            return false;
        }

        public static LcOpPluginExportStatus Export(PelvoTor.clr.LcOpState state, string fileName)
        {
            return LcOpPluginExportStatus.eExportFailed;
        }
    }
}
