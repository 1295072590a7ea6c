// Namespaces the rendering plug-in imports but no file of the program fills (its string resources'
// namespace, and a Gui.Common command namespace): declared so that the imports resolve; they hold nothing.
namespace Autodesk.Pelvotor.RenderPlugin.Properties { }
namespace Autodesk.Pelvotor.Gui.Common.View.Command { }
