// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUFileURL, the engine's reading of a file name as a URL:
// a plain path is no URL; "file://" names a local file, an embedded reference ("nwd:///") a part of a
// document, any other scheme a remote file.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUFileURLURLType
    {
        eURLTypeUnknown,
        File,
        Embedded,
        Remote,
    }

    public static partial class LcUFileURL
    {
        public static LcUFileURLURLType GetURLType(string name)
        {
            if (string.IsNullOrEmpty(name))
                return LcUFileURLURLType.eURLTypeUnknown;
            int scheme = name.IndexOf("://", StringComparison.Ordinal);
            // A drive letter ("C:") is no scheme; a scheme has two letters or more.
            if (scheme < 2)
                return LcUFileURLURLType.eURLTypeUnknown;
            string prefix = name.Substring(0, scheme).ToLowerInvariant();
            foreach (char c in prefix)
            {
                if (!char.IsLetterOrDigit(c) && c != '+' && c != '-' && c != '.')
                    return LcUFileURLURLType.eURLTypeUnknown;
            }
            if (prefix == "file")
                return LcUFileURLURLType.File;
            if (prefix == "nwd")
                return LcUFileURLURLType.Embedded;
            return LcUFileURLURLType.Remote;
        }
    }
}
