// Engine stand-in: Autodesk.Pelvotor.Api.FileInteractiveResolvingEventArgs: the resolver asking, the file
// that holds the reference, and the file the user chose for it.
namespace Autodesk.Pelvotor.Api
{
    public partial class FileInteractiveResolvingEventArgs
    {
        public FileInteractiveResolvingEventArgs(FileReferenceResolver resolver, string referringFileName, string fileReference)
            : this(fileReference)
        {
            Resolver = resolver;
            ReferringFileName = referringFileName;
        }

        public FileReferenceResolver Resolver { get; private set; }

        public string ReferringFileName { get; private set; }

        public string ResolvedFileReference { get; set; }
    }
}
