// Host API stand-in: FileResolvingEventArgs.ResolveToOpen, true when the reference is being resolved
// to open it (as the document's own file), false for a reference within a document.
namespace Autodesk.Pelvotor.Api
{
    public partial class FileResolvingEventArgs
    {
        public bool ResolveToOpen { get; set; }
    }
}
