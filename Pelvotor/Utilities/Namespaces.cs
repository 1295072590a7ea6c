// Namespaces the appearance profiler imports but no file of the program fills: declared so that the
// imports resolve; they hold nothing.
namespace Autodesk.Pelvotor.Utilities { }
namespace Autodesk.Pelvotor.Gui.Factory { }
