// The program's own missing class SunPropertyVM (no file held it), written from its callers (the tabs
// view model makes it, the sun tab's view binds to it): the view model of the sun and sky tab. Its
// view's controls (sun on, relative lighting or geographic location, exposure) bind to the tabs view
// model and open the location dialog themselves; no caller asks this one for more.
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    public class SunPropertyVM : BaseVM
    {
        public SunPropertyVM()
            : base("SunPropertyVM")
        {
        }
    }
}
