// Engine stand-in: Autodesk.Pelvotor.Api.FileResolvedEventArgs, a reference of a file (the referring file)
// that was resolved: what it resolved to, and of what kind.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class FileResolvedEventArgs : EventArgs
    {
        public FileResolvedEventArgs(string referringFileName, string resolvedFileReference,
            FileReferenceType fileReferenceType, FileReferenceType resolvedFileReferenceType, bool resolveToOpen)
        {
            ReferringFileName = referringFileName;
            ResolvedFileReference = resolvedFileReference;
            FileReferenceType = fileReferenceType;
            ResolvedFileReferenceType = resolvedFileReferenceType;
            ResolveToOpen = resolveToOpen;
        }

        public string ReferringFileName { get; private set; }

        public string ResolvedFileReference { get; private set; }

        public FileReferenceType FileReferenceType { get; private set; }

        /// <summary>Missing when the reference resolved to no file.</summary>
        public FileReferenceType ResolvedFileReferenceType { get; private set; }

        /// <summary>The file is resolved to be opened itself, not as a reference.</summary>
        public bool ResolveToOpen { get; private set; }
    }
}
