// Stand-in for Janus.Windows.UI.StatusBar (the status bar): a WinForms StatusStrip holding only the
// members the program calls.
using System.Windows.Forms;

namespace Janus.Windows.UI.StatusBar
{
    public class UIStatusBar : StatusStrip
    {
    }
}
