// The program's own missing class Shlwapi (no file held it), written from its caller (NWString):
// the path helper that shortens a path for display.
using System;
using System.IO;

namespace Autodesk.Pelvotor.Gui.Interface.Native
{
    public static class Shlwapi
    {
        /// <summary>
        /// Shortens a path to at most length characters by putting "..." in place of middle
        /// elements, keeping the first and the last element; a path that fits is returned as it is.
        /// </summary>
        public static string PathCompactPathEx(string path, int length, int flags)
        {
            if (string.IsNullOrEmpty(path) || path.Length <= length)
            {
                return path;
            }
            char[] separators = new char[] { '\\', '/' };
            int first = path.IndexOfAny(separators, path.IndexOfAny(separators) + 1);
            int last = path.LastIndexOfAny(separators);
            if (first < 0 || last <= first)
            {
                return path.Substring(0, Math.Max(0, length - 3)) + "...";
            }
            string head = path.Substring(0, first + 1);
            string tail = path.Substring(last);
            string compact = head + "..." + tail;
            while (compact.Length > length && head.Length > 1)
            {
                head = head.Substring(0, head.Length - 1);
                compact = head + "..." + tail;
            }
            return compact.Length <= length ? compact : "..." + tail.Substring(Math.Max(0, tail.Length - (length - 3)));
        }
    }
}
