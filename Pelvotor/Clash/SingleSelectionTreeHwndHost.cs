/*
 * Hosts a native selection tree in WPF and decides which key presses stay in the native window:
 * plain Tab and Shift+Tab move WPF focus to the next or previous element, other key-downs
 * including Ctrl+Tab are sent straight to the native window, and all other messages go to the base
 * handling.
 */
using System;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface.Native;

namespace Autodesk.Pelvotor.Clash
{
    public class SingleSelectionTreeHwndHost : SelectionTreeHwndHost
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int VK_TAB = 0x09;

        public SingleSelectionTreeHwndHost(double height, double width, LcOdpClashSelectTreesObserver observer,
            LcOdpClashSelectTreesProxy proxy)
            : base(height, width, observer, proxy)
        {
        }

        protected override bool TranslateAcceleratorCore(ref MSG msg, ModifierKeys modifiers)
        {
            if (msg.message == WM_KEYDOWN)
            {
                if (msg.wParam == (IntPtr)VK_TAB && !modifiers.HasFlag(ModifierKeys.Control))
                {
                    var request = modifiers.HasFlag(ModifierKeys.Shift)
                        ? new TraversalRequest(FocusNavigationDirection.Previous)
                        : new TraversalRequest(FocusNavigationDirection.Next);

                    MoveFocus(request);
                    return true;
                }
                else
                {
                    // Returning true after sending marks the key as handled, so WPF does not also
                    // process it as an accelerator.
                    User32.SendMessage(msg.hwnd, (uint)msg.message, msg.wParam, msg.lParam);
                    return true;
                }
            }

            return base.TranslateAcceleratorCore(ref msg, modifiers);
        }
    }
}
