// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpSelectionTreeInterfaceIcon, the icon kind the
// engine's selection tree reports for an item (open, closed and open-close forms of each node kind).
// No file holds it; members are the ones the callers name.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpSelectionTreeInterfaceIcon
    {
        LcOpSelectionTreeInterfaceIconOpenGroup,
        LcOpSelectionTreeInterfaceIconCloseGroup,
        LcOpSelectionTreeInterfaceIconOpenCloseGroup,
        LcOpSelectionTreeInterfaceIconOpenInsertGroup,
        LcOpSelectionTreeInterfaceIconCloseInsertGroup,
        LcOpSelectionTreeInterfaceIconOpenCloseInsertGroup,
        LcOpSelectionTreeInterfaceIconOpenObject,
        LcOpSelectionTreeInterfaceIconCloseObject,
        LcOpSelectionTreeInterfaceIconOpenCloseObject,
        LcOpSelectionTreeInterfaceIconOpenGeometry,
        LcOpSelectionTreeInterfaceIconCloseGeometry,
        LcOpSelectionTreeInterfaceIconOpenCloseGeometry,
        LcOpSelectionTreeInterfaceIconOpenInsertGeometry,
        LcOpSelectionTreeInterfaceIconCloseInsertGeometry,
        LcOpSelectionTreeInterfaceIconOpenCloseInsertGeometry,
        LcOpSelectionTreeInterfaceIconOpenLayer,
        LcOpSelectionTreeInterfaceIconCloseLayer,
        LcOpSelectionTreeInterfaceIconOpenCloseLayer,
        LcOpSelectionTreeInterfaceIconOpenFile,
        LcOpSelectionTreeInterfaceIconCloseFile,
        LcOpSelectionTreeInterfaceIconOpenCloseFile,
        LcOpSelectionTreeInterfaceIconOpenCollection,
        LcOpSelectionTreeInterfaceIconCloseCollection,
        LcOpSelectionTreeInterfaceIconOpenCloseCollection,
    }
}
