// Engine stand-in: Autodesk.Pelvotor.OdViewDll.IMainWindow, what the native frame knows of the managed
// main window. No part holds it; the stand-in calls nothing on it.
namespace Autodesk.Pelvotor.OdViewDll
{
    public interface IMainWindow
    {
    }
}
