// The program's own missing class User32 (no file held it), written from its callers (NWHelp,
// NWExtendingMessageBox, and the plug-ins' window hosts): the window functions the GUI calls. The
// program runs on WinForms here, so each works on the WinForms controls behind the handles.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Interface.Native
{
    public static partial class User32
    {
        public enum GetWindow_Cmd : uint
        {
            GW_HWNDFIRST = 0,
            GW_HWNDLAST = 1,
            GW_HWNDNEXT = 2,
            GW_HWNDPREV = 3,
            GW_OWNER = 4,
            GW_CHILD = 5,
        }

        private const uint BM_CLICK = 0x00F5;

        /// <summary>The parent window of a window, or zero.</summary>
        public static IntPtr GetParent(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            return control != null && control.Parent != null ? control.Parent.Handle : IntPtr.Zero;
        }

        /// <summary>The first child (GW_CHILD) or the next sibling (GW_HWNDNEXT) of a window, or zero.</summary>
        public static IntPtr GetWindow(IntPtr hWnd, GetWindow_Cmd uCmd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return IntPtr.Zero;
            }
            switch (uCmd)
            {
                case GetWindow_Cmd.GW_CHILD:
                    return control.Controls.Count > 0 ? control.Controls[0].Handle : IntPtr.Zero;
                case GetWindow_Cmd.GW_HWNDNEXT:
                    if (control.Parent != null)
                    {
                        int index = control.Parent.Controls.IndexOf(control);
                        if (index >= 0 && index + 1 < control.Parent.Controls.Count)
                        {
                            return control.Parent.Controls[index + 1].Handle;
                        }
                    }
                    return IntPtr.Zero;
                case GetWindow_Cmd.GW_OWNER:
                    Form form = control as Form;
                    return form != null && form.Owner != null ? form.Owner.Handle : IntPtr.Zero;
                default:
                    return IntPtr.Zero;
            }
        }

        /// <summary>A window's class name (its control type) and its length; zero for an unknown window.</summary>
        public static int GetClassName(IntPtr hWnd, ref string lpClassName, int nMaxCount)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                lpClassName = string.Empty;
                return 0;
            }
            string name = control.GetType().Name;
            lpClassName = name.Length > nMaxCount ? name.Substring(0, nMaxCount) : name;
            return lpClassName.Length;
        }

        public static bool SetWindowText(IntPtr hWnd, string lpString)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return false;
            }
            control.Text = lpString;
            return true;
        }

        /// <summary>Sends a message to a window; BM_CLICK clicks a button.</summary>
        public static IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (msg == BM_CLICK)
            {
                IButtonControl button = control as IButtonControl;
                if (button != null)
                {
                    button.PerformClick();
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>The window that has the keyboard focus, or zero.</summary>
        public static IntPtr GetFocus()
        {
            Form form = Form.ActiveForm;
            if (form == null)
            {
                return IntPtr.Zero;
            }
            Control control = form;
            ContainerControl container = control as ContainerControl;
            while (container != null && container.ActiveControl != null)
            {
                control = container.ActiveControl;
                container = control as ContainerControl;
            }
            return control.Handle;
        }

        /// <summary>Gives a window the keyboard focus; returns the window that had it.</summary>
        public static IntPtr SetFocus(IntPtr hWnd)
        {
            IntPtr previous = GetFocus();
            Control control = Control.FromHandle(hWnd);
            if (control != null)
            {
                control.Focus();
            }
            return previous;
        }

        public static bool EnableWindow(IntPtr hWnd, bool bEnable)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return false;
            }
            bool wasDisabled = !control.Enabled;
            control.Enabled = bEnable;
            return wasDisabled;
        }

        /// <summary>The handle of a standard system icon (IDI_* ids), or zero for another id.</summary>
        public static IntPtr LoadIcon(IntPtr hInstance, int lpIconName)
        {
            switch (lpIconName)
            {
                case 32513: return SystemIcons.Hand.Handle;
                case 32514: return SystemIcons.Question.Handle;
                case 32515: return SystemIcons.Exclamation.Handle;
                case 32516: return SystemIcons.Asterisk.Handle;
                case 32512: return SystemIcons.Application.Handle;
                default: return IntPtr.Zero;
            }
        }
    }
}
