// Stand-in: namespaces of the program that the Animator's files import but take no type from
// (no file holds a type of them). Declared so that the imports resolve; they hold nothing.
namespace Autodesk.Pelvotor.Animator.Interop { }
namespace Autodesk.Pelvotor.Gui.Interop.ComApi { }
namespace Autodesk.Pelvotor.Gui.Interop.Roamer { }
namespace Autodesk.Pelvotor.Gui.Commands { }
namespace Autodesk.Pelvotor.Gui.Resources { }
namespace Autodesk.Pelvotor.Gui.Setup { }
namespace Autodesk.Pelvotor.Gui.Forms { }
namespace Autodesk.Pelvotor.Gui.Panels { }
namespace Autodesk.Pelvotor.Gui.Common.Fonts { }
namespace Autodesk.Pelvotor.Api.Drawing { }
namespace Autodesk.Pelvotor.Api.Roamer { }
