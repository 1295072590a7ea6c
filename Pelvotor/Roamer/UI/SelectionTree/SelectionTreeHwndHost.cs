/*
 * A WPF HwndHost embeds a native selection tree. It creates a zero-size static child window, asks
 * the SelectionTreeManager to build the tree inside it, and forwards collapse, selection,
 * activation, focus and keyboard input to the tree. Until the window is built, or after it is
 * destroyed, the tree field is null: selection is then handed to the manager and the other calls
 * do nothing.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;

using Autodesk.Pelvotor.Gui.Interface.Native;
using WindowsMessages = Autodesk.Pelvotor.Gui.ToolkitWrappers.WindowMessages;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionTree
{
  using Autodesk.Pelvotor.Roamer.Interop;
    public class SelectionTreeHwndHost : System.Windows.Interop.HwndHost
    {
        public SelectionTreeHwndHost(SelectionTreeManager tree_man, LcRmSelectionTreeInterface tree_int)
        {
            m_tree_man = tree_man;
            m_tree_int = tree_int;
            // Forces a native repaint each time IsEnabled flips.
            this.IsEnabledChanged += SelectionTreeHwndHost_IsEnabledChanged;
        }
        void SelectionTreeHwndHost_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (m_tree != null)
                m_tree.ForceRedraw();
        }
        public void CollapseAll()
        {
            if (m_tree != null)
                m_tree.CollapseAll();
        }

        /// <summary>
        /// With no tree yet, the manager receives the selection state instead.
        /// </summary>
        public void SetSelection(SelectionInfo sel)
        {
            if (m_tree != null)
                m_tree.SetSelectionState(sel);
            else
                m_tree_man.SetSelectionState(sel);
        }

        public void SetActive()
        {
            if (m_tree != null)
                m_tree.SetActive();
        }
        #region Private

        /// <summary>
        /// Passed as the child window's control ID.
        /// </summary>
        static readonly int HOST_ID = 2;

        /// <summary>
        /// Win32 window styles and the virtual-key code for Tab.
        /// </summary>
        const int WS_CHILD = 0x40000000;
        const int WS_VISIBLE = 0x10000000;
        const int VK_TAB = 0x09;

        SelectionTreeManager m_tree_man;
        LcRmSelectionTreeInterface m_tree_int;
        Autodesk.Pelvotor.Roamer.Interop.SelectionTree m_tree;
        System.IntPtr m_control_hwnd;

        /// <summary>
        /// The static window is created at zero size and serves as the tree's parent; the tree is
        /// then built inside it and the window's enabled state copied from IsEnabled.
        /// </summary>
        protected override System.Runtime.InteropServices.HandleRef BuildWindowCore(System.Runtime.InteropServices.HandleRef hwndParent)
        {
            m_control_hwnd = User32.CreateWindowEx(
                0,
                "static",
                "",
                WS_CHILD | WS_VISIBLE,
                0, 0,
                0, 0,
                hwndParent.Handle,
                (System.IntPtr)HOST_ID,
                System.IntPtr.Zero,
                0);

            m_tree = m_tree_man.CreateTree(m_control_hwnd, m_tree_int);
            User32.EnableWindow(m_control_hwnd, this.IsEnabled);

            return new HandleRef(this, m_control_hwnd);
        }

        /// <summary>
        /// Clearing m_tree makes later calls fall back to their no-tree paths.
        /// </summary>
        protected override void DestroyWindowCore(System.Runtime.InteropServices.HandleRef hwnd)
        {
            m_tree.Dispose();
            m_tree = null;
        }

        /// <summary>
        /// Returning true tells WPF focus has entered the hosted tree.
        /// </summary>
        protected override bool TabIntoCore(System.Windows.Input.TraversalRequest request)
        {
            if (m_tree != null)
            {
                m_tree.SetFocus();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tab without Ctrl moves WPF focus out of the tree, backwards with Shift; Ctrl+Tab falls
        /// through to the base. Any other key-down goes to the static window and is reported as
        /// handled; other messages go to the base.
        /// </summary>
        protected override bool TranslateAcceleratorCore(ref System.Windows.Interop.MSG msg, System.Windows.Input.ModifierKeys modifiers)
        {
            if (msg.message == ((int)WindowsMessages.WM_KEYDOWN))
            {
                if (msg.wParam == (System.IntPtr)VK_TAB)
                {
                    if (!modifiers.HasFlag(ModifierKeys.Control))
                    {
                        TraversalRequest req;
                        if (modifiers.HasFlag(ModifierKeys.Shift))
                            req = new TraversalRequest(FocusNavigationDirection.Previous);
                        else
                            req = new TraversalRequest(FocusNavigationDirection.Next);

                        this.MoveFocus(req);

                        return true;
                    }
                }
                else
                {
                    User32.SendMessage(
                        m_control_hwnd,
                        (uint)msg.message,
                        msg.wParam,
                        msg.lParam);

                    return true;
                }
            }

            return base.TranslateAcceleratorCore(ref msg, modifiers);
        }

        #endregion
    }
}
