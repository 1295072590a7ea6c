// Engine stand-in: Autodesk.Pelvotor.OdViewDll.MFCHelp, the native side's context help. No part holds it:
// the stand-in has no native windows, so no point shows native help.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static class MFCHelp
    {
        public static bool FromPos(int x, int y)
        {
            return false;
        }
    }
}
