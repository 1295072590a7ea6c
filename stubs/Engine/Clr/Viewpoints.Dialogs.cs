// Engine stand-in: the viewpoint calls of Autodesk.Pelvotor.Roamer.Interop.Viewpoints (partial) that the
// viewpoint dialogs and pane make and no file holds: the viewer's aspect ratio (that of the document's
// current view), the avatars the engine offers (none here: no avatar models are loaded) and the release
// of what Initialise set up (the edit-default-viewpoint command).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    using Autodesk.Pelvotor.Api;

    public partial class Viewpoints
    {
        public static double GetViewerAspectRatio(Document doc)
        {
            return doc.CurrentViewpoint.Value.AspectRatio;
        }

        public static IEnumerable<NamedConstant> GetAvatars(Document doc)
        {
            return new List<NamedConstant>();
        }

        public static void Terminate()
        {
            Module1.afx(null);
        }
    }
}
