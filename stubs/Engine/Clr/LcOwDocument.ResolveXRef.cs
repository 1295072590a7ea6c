// Engine stand-in: PelvoTor.clr.LcOwDocument.ShowResolveXRefGui, the engine asking where a missing
// reference is: it raises the host API's FileInteractiveResolving (the GUI's resolve dialog, or a plug-in,
// answers there); unanswered, the reference is not resolved (Cancel).
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcOwDocument
    {
        public static FileResolutionResponse ShowResolveXRefGui(FileReferenceResolver resolver, string file, out string resolved_to_open, LcOwDocument scene)
        {
            Document doc = Application.ActiveDocument;
            string referring = (scene != null && doc != null && doc.State == scene) ? doc.FileName : null;
            var args = new FileInteractiveResolvingEventArgs(resolver, referring, file);
            Application.OnFileInteractiveResolving(args);
            resolved_to_open = args.ResolvedFileReference;
            return args.Handled ? args.Response : FileResolutionResponse.Cancel;
        }
    }
}
