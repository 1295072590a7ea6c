// Engine stand-in: Autodesk.Pelvotor.OdViewDll.ToolbarEnum, the ids of the native dialog bars. No part
// holds it; the members the callers name.
namespace Autodesk.Pelvotor.OdViewDll
{
    public enum ToolbarEnum
    {
        IDD_MESSAGE_BOARD,
        IDD_TREE_VIEW,
        IDD_SECTION,
        IDD_PLAN,
        IDD_TILTBAR,
        IDD_ATTRIB_BAR,
        IDD_VP_ORG,
        IDD_SELECTIONSETS_BAR,
        IDD_MESSAGE_SEARCH_BAR,
        IDD_FIND_ITEM,
        IDD_MEASUREBAR,
        IDD_REDLINEBAR,
    }
}
