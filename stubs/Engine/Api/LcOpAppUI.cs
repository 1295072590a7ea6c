// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpAppUI, the engine's application UI: a notification goes to
// the status bar (OdViewDll.StatusBar.Notify).
namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOpAppUI
    {
        public static void StatusBarNotify(string text)
        {
            Autodesk.Pelvotor.OdViewDll.StatusBar.Notify(text);
        }
    }
}
