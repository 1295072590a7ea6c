// Engine stand-in: the names LcUFileURL gives a file for the recent-files list: the path the list
// keeps (a plain path as given, a URL without its query) and the name it shows (the file's name).
using System;
using System.IO;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcUFileURL
    {
        public static void GetMRUPath(string name, out string mru_path)
        {
            mru_path = name;
            if (GetURLType(name) != LcUFileURLURLType.eURLTypeUnknown)
            {
                int query = name.IndexOf('?');
                if (query >= 0)
                    mru_path = name.Substring(0, query);
            }
        }

        public static void GetDisplayName(string name, out string display_name)
        {
            string path;
            GetMRUPath(name, out path);
            display_name = string.IsNullOrEmpty(path) ? path : Path.GetFileName(path.TrimEnd('/', '\\'));
        }
    }
}
