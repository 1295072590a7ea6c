// The program's own missing User32 (partial, see User32.cs): creating a child window, as the selection
// tree's window host does (a WinForms control under the parent handle).
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Interface.Native
{
    public static partial class User32
    {
        public static IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, int dwStyle,
            int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, int lpParam)
        {
            var control = new Control { Text = lpWindowName, Left = x, Top = y, Width = nWidth, Height = nHeight };
            Control parent = Control.FromHandle(hWndParent);
            if (parent != null)
                parent.Controls.Add(control);
            return control.Handle;
        }
    }
}
