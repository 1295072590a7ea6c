// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpAutoSave, where the GUI registers its autosave control (one
// at a time; null unregisters). The engine's autosave requests go to the registered handler.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOpAutoSave
    {
        internal static PelvoTor.clr.LcOpAutosaveControlInterface Handler { get; private set; }

        public static void SetHandler(PelvoTor.clr.LcOpAutosaveControlInterface handler)
        {
            Handler = handler;
        }
    }
}
