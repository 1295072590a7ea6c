// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUFileURL, the engine's file/URL name helpers: the form of a
// path kept in the recent files list (the path as given) and the name shown for it (its file name).
using System;
using System.IO;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcUFileURL
    {
        public static void GetMRUPath(string logicalPath, out string mruPath)
        {
            mruPath = logicalPath;
        }

        public static void GetDisplayName(string logicalPath, out string displayName)
        {
            Uri uri;
            if (Uri.TryCreate(logicalPath, UriKind.Absolute, out uri) && !uri.IsFile)
                displayName = Path.GetFileName(uri.AbsolutePath);
            else
                displayName = Path.GetFileName(logicalPath);
        }
    }
}
