// Engine stand-in: Autodesk.Pelvotor.Api.Application.FileInteractiveResolving, raised before the user
// is asked where a missing reference is.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static event EventHandler<FileInteractiveResolvingEventArgs> FileInteractiveResolving;

        internal static void OnFileInteractiveResolving(FileInteractiveResolvingEventArgs e)
        {
            FileInteractiveResolving?.Invoke(null, e);
        }
    }
}
