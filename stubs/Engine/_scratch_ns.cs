namespace Autodesk.Pelvotor.Gui.Runtime {}
namespace Autodesk.Pelvotor.CoreExtensionApi {}
namespace Autodesk.Pelvotor.Api.Plugins {}
namespace Autodesk.Pelvotor.Gui.Commands {}
namespace Autodesk.Pelvotor.Internal.Api {}
namespace Autodesk.Pelvotor.Gui.UnitConverter {}
namespace Autodesk.Pelvotor.Gui.Logic.Extensions {}
namespace Autodesk.Pelvotor.Api.Interop.Gui {}
namespace Autodesk.Pelvotor.Internal.ComponentAPI {}
namespace Autodesk.Pelvotor.Api.Interop.ComApi {}
namespace Autodesk.Pelvotor.Gui.Roamer {}
namespace Autodesk.Pelvotor.Api.Automation {}
namespace Autodesk.Pelvotor.Api.DocumentParts {}
namespace Autodesk.Pelvotor.Api.Interop {
public enum LcUOptionSetProfile { Default, LcUOPTIONSET_PROFILE_CONSOLIDATED_INDEPENDENT, NONE, USER, eANY, eAdvanced, eDefault, eGlobal, eINTERMEDIATE, eNone, ePersonal, eSimple }
public enum LcOpSavedItemCommentImage {  }
public enum LcOpSelectionTreeInterfaceIcon { LcOpSelectionTreeInterfaceIconCloseCollection, LcOpSelectionTreeInterfaceIconCloseFile, LcOpSelectionTreeInterfaceIconCloseGeometry, LcOpSelectionTreeInterfaceIconCloseGroup, LcOpSelectionTreeInterfaceIconCloseInsertGeometry, LcOpSelectionTreeInterfaceIconCloseInsertGroup, LcOpSelectionTreeInterfaceIconCloseLayer, LcOpSelectionTreeInterfaceIconCloseObject, LcOpSelectionTreeInterfaceIconOpenCloseCollection, LcOpSelectionTreeInterfaceIconOpenCloseFile, LcOpSelectionTreeInterfaceIconOpenCloseGeometry, LcOpSelectionTreeInterfaceIconOpenCloseGroup, LcOpSelectionTreeInterfaceIconOpenCloseInsertGeometry, LcOpSelectionTreeInterfaceIconOpenCloseInsertGroup, LcOpSelectionTreeInterfaceIconOpenCloseLayer, LcOpSelectionTreeInterfaceIconOpenCloseObject, LcOpSelectionTreeInterfaceIconOpenCollection, LcOpSelectionTreeInterfaceIconOpenFile, LcOpSelectionTreeInterfaceIconOpenGeometry, LcOpSelectionTreeInterfaceIconOpenGroup, LcOpSelectionTreeInterfaceIconOpenInsertGeometry, LcOpSelectionTreeInterfaceIconOpenInsertGroup, LcOpSelectionTreeInterfaceIconOpenLayer, LcOpSelectionTreeInterfaceIconOpenObject }
public enum LcOaUnitLinearDisplayFormat {  }
}
namespace Autodesk.Pelvotor.Internal.Api.UI.Logic.Options {}
namespace Autodesk.Pelvotor.CoreExtensionApi { public interface IViewer {} }
