// Stand-in: Autodesk.Pelvotor.Internal.Timeliner.PluginParentWindow, the host's main window (by its handle) as
// the owner of a data source plug-in's dialogs.
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Internal.Timeliner
{
    public class PluginParentWindow : IWin32Window
    {
        public PluginParentWindow(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }
    }
}
