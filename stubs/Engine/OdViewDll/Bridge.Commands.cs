// Engine stand-in: more of Autodesk.Pelvotor.OdViewDll.Bridge (partial), the members the newer command
// handlers call: whether a name is a URL the viewer opens, the quick find text and its next match (there
// is no model to search here, so none), and the native dialog of the direct access (DA) page (none here).
using System;

namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class Bridge
    {
        public static bool IsURLFile(string path)
        {
            Uri uri;
            return Uri.TryCreate(path, UriKind.Absolute, out uri) && !uri.IsFile;
        }

        public static string CurrentSearchString { get; set; }

        public static Autodesk.Pelvotor.Api.NamedConstant QuickFindNext()
        {
            return null;
        }

        public static void DisplayDADialog()
        {
        }
    }
}
