// Engine stand-in: namespaces of the host API and engine interop that built files import but take
// no type from (the types they hold come with later parts, or are not called). Declared so that the
// imports resolve; they hold nothing.
namespace Autodesk.Pelvotor.Api.Automation { }
namespace Autodesk.Pelvotor.Api.DocumentParts { }
namespace Autodesk.Pelvotor.Api.Plugins { }
namespace Autodesk.Pelvotor.Api.Interop.ComApi { }
namespace Autodesk.Pelvotor.Api.Interop.Gui { }
namespace Autodesk.Pelvotor.Internal.ComponentAPI { }
