// Engine stand-in: namespaces that the BIM 360 and Glue parts (008, 033) import but take no type from.
// Declared so that the imports resolve; they hold nothing.
namespace Autodesk.Pelvotor.Gui.Common.VM.Controls { }
namespace Autodesk.Pelvotor.Gui.Core { }
namespace Autodesk.Pelvotor.Bim360.Properties { }
namespace odRoamerUI { }
