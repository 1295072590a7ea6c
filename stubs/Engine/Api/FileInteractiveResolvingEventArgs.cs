// Engine stand-in: Autodesk.Pelvotor.Api.FileInteractiveResolvingEventArgs, a reference the user is
// about to be asked to resolve; a handler that sets Handled answers for the user (Response).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class FileInteractiveResolvingEventArgs : EventArgs
    {
        public FileInteractiveResolvingEventArgs(string fileReference)
        {
            FileReference = fileReference;
        }

        public string FileReference { get; private set; }

        public FileResolutionResponse Response { get; set; }

        public bool Handled { get; set; }
    }
}
