// Engine stand-in: clash display settings members the display options use.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcClClashDisplaySettings
    {
        public bool AutoZoom { get; set; }
    }
}
