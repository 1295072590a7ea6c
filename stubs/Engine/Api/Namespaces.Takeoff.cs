// Engine stand-in: namespaces the 013 workbook files import but take no type from.
namespace Autodesk.Pelvotor.Gui.Viewers { }
namespace Autodesk.Pelvotor.Gui.Ribbon { }
namespace Autodesk.Pelvotor.Gui.Takeoff { }
namespace Autodesk.Pelvotor.Api.Takeoff.Interop.ComApi { }
namespace Autodesk.Pelvotor.Internal.Interop.ComApi { }
namespace Autodesk.Pelvotor.TakeoffPlugin.Controls { }
namespace Autodesk.Pelvotor.TakeoffPlugin.Merge { }
namespace Autodesk.Pelvotor.TakeoffPlugin.Presenter { }
namespace Autodesk.Pelvotor.TakeoffPlugin.Rules { }
namespace Autodesk.Pelvotor.TakeoffPlugin.TakeoffDatabase { }
namespace Autodesk.Pelvotor.TakeoffPlugin.ViewModels { }
namespace Autodesk.Pelvotor.TakeoffPlugin.Configuration { }
namespace Autodesk.Pelvotor.TakeoffPlugin.Queries { }
namespace LcUIAddonLib { }
