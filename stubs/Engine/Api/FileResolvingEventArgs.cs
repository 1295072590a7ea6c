// Engine stand-in: Autodesk.Pelvotor.Api.FileResolvingEventArgs, a reference of a file (the referring file)
// about to be resolved; a handler that sets Handled names the file to open instead (FileNameToOpen).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class FileResolvingEventArgs : EventArgs
    {
        public FileResolvingEventArgs(string referringFileName, string fileReference)
        {
            ReferringFileName = referringFileName;
            FileReference = fileReference;
        }

        public string ReferringFileName { get; private set; }

        /// <summary>The reference as the referring file holds it.</summary>
        public string FileReference { get; private set; }

        public string ResolvedFileReference { get; set; }

        public string FileNameToOpen { get; set; }

        public bool Handled { get; set; }
    }
}
