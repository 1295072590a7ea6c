// Engine stand-in: Autodesk.Pelvotor.Api.FileResolutionEventArgs, the host API's file-resolution event
// arguments; only named (a using alias in 010's ResolveXrefDialogVM), no member is called.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class FileResolutionEventArgs : EventArgs
    {
    }
}
