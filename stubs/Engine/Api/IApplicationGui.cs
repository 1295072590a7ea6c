// Engine stand-in: Autodesk.Pelvotor.Api.IApplicationGui, what the host API's Application.Gui offers:
// the main window (owner of the plug-ins' floating windows) and the sign-in events. The main window
// implements it; no sign-in service stands here, so nothing signs in or out.
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api
{
    public partial interface IApplicationGui
    {
        IWin32Window MainWindow { get; }

        event EventHandler SignedIn;

        event EventHandler SignedOut;
    }
}
