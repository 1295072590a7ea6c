// Engine stand-in: the viewer's interactive view mode (Autodesk.Pelvotor.OdViewDll.Bridge, partial), which the
// Animator's time line starts while the time is dragged and ends after: no viewer renders here.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class Bridge
    {
        public static void StartInteractiveView() { }
        public static void EndInteractiveView() { }
    }
}
