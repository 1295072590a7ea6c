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
namespace Autodesk.Pelvotor.Internal.Api.UI.Logic.Options {}
namespace Autodesk.Pelvotor.CoreExtensionApi { public interface IViewer {} }
