// Engine stand-in: host API namespaces that the rendering plug-in imports but takes no type from.
// Declared so that the imports resolve; they hold nothing.
namespace Autodesk.Pelvotor.Api.Gui { }
