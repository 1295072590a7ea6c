using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// Helpers for WPF dialogs shown from the WinForms application: modal showing over the main
    /// window (or over the window holding a given element), keeping a dialog on screen, and removing
    /// caption buttons once the window handle exists (SourceInitialized or later).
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

        /// <summary>Shows the dialog modally over the application's main window.</summary>
        public static bool? ShowModal(this Window dialog)
        {
            if (dialog.Owner == null)
                new WindowInteropHelper(dialog).Owner = Process.GetCurrentProcess().MainWindowHandle;
            return dialog.ShowDialog();
        }

        /// <summary>Shows the dialog modally over the window that holds the given element.</summary>
        public static bool? ShowModal(Window dialog, DependencyObject ownerElement)
        {
            Window owner = ownerElement == null ? null : Window.GetWindow(ownerElement);
            if (owner != null)
                dialog.Owner = owner;
            return ShowModal(dialog);
        }

        /// <summary>Moves the window back inside the work area if it reaches past an edge.</summary>
        public static void ClampToScreen(Window window)
        {
            Rect area = SystemParameters.WorkArea;
            if (window.Left + window.ActualWidth > area.Right)
                window.Left = area.Right - window.ActualWidth;
            if (window.Top + window.ActualHeight > area.Bottom)
                window.Top = area.Bottom - window.ActualHeight;
            window.Left = Math.Max(window.Left, area.Left);
            window.Top = Math.Max(window.Top, area.Top);
        }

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
