// Engine stand-in: Autodesk.Pelvotor.Api.NwdExportOptions, the options of a document exported (or
// published) as a file: what it leaves out, whether references are embedded, its format version.
namespace Autodesk.Pelvotor.Api
{
    public class NwdExportOptions
    {
        public bool PreventObjectPropertyExport { get; set; }
        public bool EmbedXrefs { get; set; }
        public bool ExcludeHiddenItems { get; set; }
        public int FileVersion { get; set; }
    }
}
