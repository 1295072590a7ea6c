// Engine stand-in: namespaces the 021 ribbon/panel files import but take no type from.
namespace Autodesk.Pelvotor.Controls { }
namespace Autodesk.Pelvotor.Api.Runtime { }
