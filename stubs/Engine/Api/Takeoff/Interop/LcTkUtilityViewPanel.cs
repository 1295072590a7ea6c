// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkUtilityViewPanel, the takeoff panels whose column
// visibility the engine keeps.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcTkUtilityViewPanel
    {
        LcTk_View_Quantify,
        LcTk_View_ItemCatalog,
        LcTk_View_ResourceCatalog
    }
}
