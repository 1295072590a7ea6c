// Stand-in: namespaces the sheet browser's view model (030 MultiSheetVM.cs) imports but takes no type from.
namespace Autodesk.Pelvotor.Gui.CUI { }
namespace Autodesk.Pelvotor.Gui.Roamer.Resources { }
