// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpDBExtensions, the file format versions a document can be
// saved in, each with its label. The stand-in saves in one version only (DocumentFileVersion).
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOpDBExtensions
    {
        public static List<Tuple<DocumentFileVersion, string>> GetFileVersions()
        {
            var versions = new List<Tuple<DocumentFileVersion, string>>();
            foreach (DocumentFileVersion version in Enum.GetValues(typeof(DocumentFileVersion)))
                versions.Add(Tuple.Create(version, version.ToString()));
            return versions;
        }
    }
}
