// Engine stand-in: Autodesk.Pelvotor.OdViewDll.AppFrameBridge (partial), the application frame's modal
// state while the GUI shows a modal dialog of its own (entered and left in pairs). Plain: no native frame
// stands here.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class AppFrameBridge
    {
        public static void EnterModalState() { }

        public static void ExitModalState() { }
    }
}
