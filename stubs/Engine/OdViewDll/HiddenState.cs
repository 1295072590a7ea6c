// Engine stand-in: Autodesk.Pelvotor.OdViewDll.HiddenState, whether the application was started hidden
// (automation). No part holds it; started hidden only when set.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static class HiddenState
    {
        public static bool StartHidden { get; set; }
    }
}
