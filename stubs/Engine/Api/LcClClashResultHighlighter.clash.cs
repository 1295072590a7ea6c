// Engine stand-in: clash result highlighter members the clash service uses: no animated transition
// runs here (no renderer).
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcClClashResultHighlighter
    {
        public bool IsAnimating() { return false; }
    }
}
