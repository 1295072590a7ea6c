// Engine stand-in: the viewer's help lookups 018's NWViewer makes (PelvoTor.clr.LcOwViewer, partial):
// the help topic of the highlighted item, or of the item at a screen point. The stand-in engine renders
// no items, so there is none to find.
namespace PelvoTor.clr
{
    public partial class LcOwViewer
    {
        public bool GetHelpIdForHighlight(out string helpId)
        {
            helpId = null;
            return false;
        }

        public bool GetHelpIdAtScreenPoint(int x, int y, out string helpId)
        {
            helpId = null;
            return false;
        }
    }
}
