// Engine stand-in: Autodesk.Pelvotor.OdViewDll.MainWindowBridge, which hands the managed main window to the
// native frame. No part holds it; it keeps the window.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static class MainWindowBridge
    {
        public static IMainWindow MainWindow { get; private set; }

        public static void InitMainWindow(IMainWindow window)
        {
            MainWindow = window;
        }
    }
}
