// Engine stand-in: Autodesk.Pelvotor.OdViewDll.AppFrameBridge, the bridge to the native application
// frame around the ribbon; the GUI names its colour themes. No part holds it; called members only.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class AppFrameBridge
    {
        public enum ColorTheme
        {
            dark,
            light,
        }
    }
}
