// Engine stand-in: host API Document members the version features read: the file format version the
// document is in (the stand-in's documents are in the latest).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        public DocumentFileVersion FileVersion { get { return DocumentFileVersion.LatestVersion; } }
    }
}
