/*
 * View model that places its own Windows Forms view into a WPF host.
 */
using System.Windows.Forms.Integration;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    public interface IWindowsFormsVM : IBaseVM
    {
        void HostView(WindowsFormsHost host);
    }
}
