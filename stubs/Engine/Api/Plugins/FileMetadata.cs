// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.FileMetadata, what GetFileInfo reports of a file.
namespace Autodesk.Pelvotor.Api.Plugins
{
    public class FileMetadata
    {
        public string RevisionId { get; set; }

        public ulong Size { get; set; }
    }
}
