// The program's own missing class TextureSpacePropertyVM (no file held it), written from its callers
// (the tabs view model makes it, the texture space tab's view binds to it): the view model of the
// texture space tab; no caller asks it for more.
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    public class TextureSpacePropertyVM : BaseVM
    {
        public TextureSpacePropertyVM()
            : base("TextureSpacePropertyVM")
        {
        }
    }
}
