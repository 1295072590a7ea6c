// Engine stand-in: Autodesk.Pelvotor.OdViewDll.AppFrameBridge (partial), the application frame's modal
// state while the GUI shows a modal dialog of its own (entered and left in pairs). Kept; nothing native
// reads it.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class AppFrameBridge
    {
        /// <summary>How many modal states are entered and not yet left.</summary>
        public static int ModalDepth { get; private set; }

        public static void EnterModalState() { ModalDepth++; }

        public static void ExitModalState() { ModalDepth--; }
    }
}
