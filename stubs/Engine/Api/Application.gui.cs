// Host API stand-in (Autodesk.Pelvotor.Api.Application, partial): GuiCreated, raised when the GUI (the
// main window) exists, for those that wait for it.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static event EventHandler GuiCreated;

        internal static void RaiseGuiCreated()
        {
            GuiCreated?.Invoke(null, EventArgs.Empty);
        }
    }
}
