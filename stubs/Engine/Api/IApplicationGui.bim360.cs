// Host API stand-in: IApplicationGui.SignedOut, raised by the main window when the user signs out of
// the program's account (the Glue back end then drops its tokens). The main window implements it.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial interface IApplicationGui
    {
        event EventHandler SignedOut;
    }
}
