// Namespaces that the Vault plug-in (014) imports but takes no type from: the main window's
// (Autodesk.Pelvotor.Gui.Roamer, whose types come with 021) and one of the plug-in's own that holds
// nothing. Declared so that the imports resolve; they hold nothing.
namespace Autodesk.Pelvotor.Gui.Roamer { }
namespace Autodesk.Pelvotor.VaultPlugin.Features.AutoMapping { }
