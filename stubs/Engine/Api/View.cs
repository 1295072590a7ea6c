// Host API stand-in: Autodesk.Pelvotor.Api.View, the view a ViewControl shows, with its engine viewer.
namespace Autodesk.Pelvotor.Api
{
    public partial class View
    {
        /// <summary>The engine viewer behind the view (none until the engine makes one).</summary>
        public PelvoTor.clr.LcOwViewer Viewer { get; set; }
    }
}
