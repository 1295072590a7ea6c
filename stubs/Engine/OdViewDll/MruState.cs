// Engine stand-in: Autodesk.Pelvotor.OdViewDll.MruState, the length of the recent-files list the user
// chose. No part holds it; 0 until the engine (or a caller) sets it.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static class MruState
    {
        public static int FileCount { get; set; }
    }
}
