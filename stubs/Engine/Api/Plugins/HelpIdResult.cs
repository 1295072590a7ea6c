// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.HelpIdResult, the help topic a tool plug-in gives
// for what is highlighted; Handled false leaves the view's own topic.
namespace Autodesk.Pelvotor.Api.Plugins
{
    public class HelpIdResult
    {
        public bool Handled { get; set; }

        public string Id { get; set; }
    }
}
