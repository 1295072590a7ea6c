// Engine stand-in: Autodesk.Pelvotor.OdViewDll.Bridge member the clash results use: the viewer's
// add-comment window for the current clash result (a native window: none here).
namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class Bridge
    {
        public static void DisplayAddCommentDialog() { }
    }
}
