// The program's own missing class Autodesk.Pelvotor.RenderPlugin.Raas.RaasCommand (no file held it),
// written from its callers (the render online and gallery commands): the client of the cloud rendering
// service (render as a service): whether a job can be sent, the upload of the exported scene, the
// start of the render and the user's gallery. The service is a server that is not here: a plain
// stand-in, so no job can be sent (RenderOnline is false), and an upload or render fails as a
// network error.
using System.Net;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.RenderPlugin.Raas
{
    public static class RaasCommand
    {
        /// <summary>Whether a render job can be sent to the service now (asks the user what to render).</summary>
        public static bool RenderOnline()
        {
            return false;
        }

        public static void UploadFile(string path, Progress progress)
        {
            throw new WebException("The cloud rendering service is not available.", WebExceptionStatus.ConnectFailure);
        }

        public static void Render()
        {
            throw new WebException("The cloud rendering service is not available.", WebExceptionStatus.ConnectFailure);
        }

        /// <summary>Opens the user's gallery of rendered images (a page of the service).</summary>
        public static void Go2MyGallery(string accountName, bool isLoggedIn)
        {
        }
    }
}
