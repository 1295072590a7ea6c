using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Removes caption buttons from a WPF window once its handle exists (SourceInitialized or later).
    /// </summary>
    public static class DialogHelper
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        public static void HideMaximizeBox(Window window)
        {
            ClearStyle(window, WS_MAXIMIZEBOX);
        }

        public static void HideMinimizeAndMaximizeBoxes(Window window)
        {
            ClearStyle(window, WS_MAXIMIZEBOX | WS_MINIMIZEBOX);
        }

        private static void ClearStyle(Window window, int bits)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            if (hwnd == IntPtr.Zero)
                return;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~bits);
        }
    }
}
