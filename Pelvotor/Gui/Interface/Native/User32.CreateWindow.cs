// The program's own class User32 (partial; see User32.cs), the window function the selection tree's host
// calls: CreateWindowEx makes a child window of the given class in the parent window. The program runs
// on WinForms here, so the window is a WinForms control ("static": a label) placed in the control behind
// the parent handle.
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Interface.Native
{
    public static partial class User32
    {
        private const int WS_VISIBLE = 0x10000000;

        public static IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, int dwStyle,
            int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, int lpParam)
        {
            Control control = lpClassName == "static" ? new Label() : new Control();
            control.Text = lpWindowName;
            control.SetBounds(x, y, nWidth, nHeight);
            control.Visible = (dwStyle & WS_VISIBLE) != 0;
            Control parent = Control.FromHandle(hWndParent);
            if (parent != null)
            {
                parent.Controls.Add(control);
            }
            return control.Handle;
        }
    }
}
