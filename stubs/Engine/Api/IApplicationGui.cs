// Engine stand-in: Autodesk.Pelvotor.Api.IApplicationGui, what the host API's Application.Gui offers:
// the main window (owner of the plug-ins' floating windows). The main window implements it.
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api
{
    public partial interface IApplicationGui
    {
        IWin32Window MainWindow { get; }
    }
}
