// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.HomeScreenError, why a home screen extension's
// frame failed to load.
namespace Autodesk.Pelvotor.Api.Plugins
{
    public class HomeScreenError
    {
        public HomeScreenErrorStatus ErrorStatus { get; set; }

        public int HttpStatusCode { get; set; }
    }
}
