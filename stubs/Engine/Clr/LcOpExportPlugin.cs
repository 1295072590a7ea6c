// Engine stand-in: more of an export plug-in (PelvoTor.clr.LcOpExportPlugin, partial), as the export commands
// call it: its names, its file format, the file it exported to, its help, and an export with a progress
// report to a named file. The engine stand-in registers no native export plug-ins, so none of these is
// reached with one; they give the empty value.
namespace PelvoTor.clr
{
    public partial class LcOpExportPlugin
    {
        public void GetUserString(out string text) { text = GetName(); }

        public void GetFormatName(out string name) { name = string.Empty; }

        public void GetFormatSuffix(out string suffix) { suffix = string.Empty; }

        public void GetExportedFileName(out string filename) { filename = string.Empty; }

        /// <summary>Shows the plug-in's own help; false when it has none.</summary>
        public bool HelpExport() { return false; }

        public LcOpPluginEnum.ExportStatus Export(LcOpPluginEnum.Caps reason, LcOpState state, Autodesk.Pelvotor.Api.Progress progress, string filename)
        {
            return Export(reason, state);
        }
    }
}
