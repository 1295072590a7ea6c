/*
 * A WPF user control that places two native selection-tree windows inside a pair of Borders and
 * keeps them sized to those Borders. Setup is deferred to layout passes and advances through the
 * SetupState stages. Each tree's proxy and host are created first, then the control waits for the
 * hosts to report initialisation, and then it copies the current test's selections A and B into
 * the trees. The view model's OnDisposing event drives teardown: handlers are detached, proxies
 * destroyed and hosts disposed, and the state returns to Uninitialised.
 */
using Unity;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace Autodesk.Pelvotor.Clash
{
    /// <summary>
    /// Interaction logic for SelectTab.xaml
    /// </summary>
    [ViewSortHint("2")]
    public partial class SelectTab : System.Windows.Controls.UserControl
    {
        public SelectTab(IUnityContainer container)
        {
            InitializeComponent();

            // This will call the IoC system and construct instances of all the elements and bind them together
            DataContext = container.Resolve<SelectTabVM>();

            m_selection_tree_area.Left = LeftSelectionTree;
            m_selection_tree_area.Right = RightSelectionTree;
            // Tree creation waits for LayoutUpdated, where the Borders' ActualHeight and
            // ActualWidth passed to each host have been computed by layout.
            LayoutUpdated += UserControl_LayoutUpdated;
            m_setup_state = SetupState.Uninitialised;
        }

        /// <summary>
        /// Returns while no host is attached to the left Border yet; otherwise the new size is
        /// truncated to whole pixels, so a width of 120.7 resizes the host to 120.
        /// </summary>
        public void SizeChangedEventHandler_SelA(object sender, SizeChangedEventArgs e)
        {
            if (LeftSelectionTree.Child == null)
            {
                return;
            }
            ((SelectionTreeHwndHost)LeftSelectionTree.Child).Resize((int)e.NewSize.Width, (int)e.NewSize.Height);
        }

        /// <summary>
        /// Same as the left handler, for the right Border and its host.
        /// </summary>
        public void SizeChangedEventHandler_SelB(object sender, SizeChangedEventArgs e)
        {
            if (RightSelectionTree.Child == null)
            {
                return;
            }
            ((SelectionTreeHwndHost)RightSelectionTree.Child).Resize((int)e.NewSize.Width, (int)e.NewSize.Height);
        }

        /// <summary>
        /// Runs on every layout pass until the state is Complete, and several stages can advance in
        /// a single pass. If no test is open, the state stays at HasWindow and the check repeats on
        /// later passes.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            if (m_setup_state == SetupState.Complete)
            {
                return;
            }

            if (m_setup_state == SetupState.Uninitialised)
            {
                // proxies need creating before selection tree controls have been created
                m_trees_proxy_creator = new Api.Interop.LcOdpClashSelectTreesPropertySheetCreator();
                using(new FocusLock())
                {
                    // The view model is cached here because its OnDisposing event is the only
                    // trigger for teardown.
                    m_vm = (SelectTabVM)DataContext;
                    m_vm.OnDisposing += vm_OnDisposing;
                    for(Int32 i = 0; i < m_vm.m_trees.Count(); i++)
                    {
                        // The loop index is cast to the proxy-creator enum, so the proxy kind for
                        // each slot is chosen by its position in the pair.
                        m_vm.m_trees[i] = m_trees_proxy_creator.Create((Api.Interop.LcOdpClashSelectTreesProxyCreatorEnum)i);
                        // Height is passed before width, which is the reverse of the argument
                        // order used by Resize.
                        m_selection_tree_controls[i] = new SelectionTreeHwndHost(m_selection_tree_area[i].ActualHeight, m_selection_tree_area[i].ActualWidth, m_vm.m_tree_observers[i], m_vm.m_trees[i]);
                        m_selection_tree_controls[i].InitialisationChanged += SelectTab_InitialisationChanged;
                        m_selection_tree_area[i].Child = m_selection_tree_controls[i];
                        m_selection_tree_controls[i].MessageHook += ControlMsgFilter;
                    }
                    m_setup_state = SetupState.HasHost;
                }
            }

            // Only the host in slot 0 is checked before moving to HasWindow.
            if (m_setup_state == SetupState.HasHost && m_selection_tree_controls[0].Initialised)
            {
                m_setup_state = SetupState.HasWindow;
            }

            //on the first time we have a currently open test and we need to being up its selections
            if (m_vm.UIService.CurrentTest != null && m_setup_state == SetupState.HasWindow)
            {
                m_vm.m_trees.Left.CopySelectionFrom(m_vm.UIService.CurrentTest.SelectionA);
                m_vm.m_trees.Right.CopySelectionFrom(m_vm.UIService.CurrentTest.SelectionB);
                m_vm.RefreshTreeEnablement();

                m_setup_state = SetupState.Complete;
            }
        }

        /// <summary>
        /// Handles a change on either host, but the tree-control flag is set only when both hosts
        /// report Initialised. The null checks cover events that arrive after teardown, when the VM
        /// or the host pair has already been cleared.
        /// </summary>
        private void SelectTab_InitialisationChanged(object sender, EventArgs e)
        {
            if (m_vm == null || m_selection_tree_controls == null || m_selection_tree_controls.Left == null || m_selection_tree_controls.Right == null)
            {
                return;
            }

            m_vm.IsTreeControlInitialised = m_selection_tree_controls.Left.Initialised
                                          && m_selection_tree_controls.Right.Initialised;
            if (m_vm.IsTreeControlInitialised)
            {
                m_selection_tree_controls.Left.Resize((Int32)m_selection_tree_area.Left.ActualWidth, (Int32)m_selection_tree_area.Left.ActualHeight);
                m_selection_tree_controls.Right.Resize((Int32)m_selection_tree_area.Right.ActualWidth, (Int32)m_selection_tree_area.Right.ActualHeight);
                if (m_vm != null) {
                    m_vm.RefreshTreeEnablement();
                }
            }
        }

        /// <summary>
        /// CleanUp is called before m_vm is cleared, because CleanUp returns early when m_vm is
        /// null and would then leave the proxies and hosts alive.
        /// </summary>
        private void vm_OnDisposing(object sender, EventArgs e)
        {
            m_vm.OnDisposing -= vm_OnDisposing;
            if (m_selection_tree_controls != null && m_selection_tree_controls.Left != null)
            {
                m_selection_tree_controls.Left.InitialisationChanged -= SelectTab_InitialisationChanged;
            }
            if (m_selection_tree_controls != null && m_selection_tree_controls.Right != null)
            {
                m_selection_tree_controls.Right.InitialisationChanged -= SelectTab_InitialisationChanged;
            }
            LayoutUpdated -= UserControl_LayoutUpdated;
            CleanUp();
            m_vm = null;
        }

        /// <summary>
        /// Hook for both host windows. A WM_ENABLE with a nonzero wParam means the window is being
        /// enabled, and the matching tree is forced to redraw.
        /// </summary>
        private IntPtr ControlMsgFilter(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            const int WM_ENABLE = 0x000A;

            switch (msg)
            {
                case WM_ENABLE:
                    {
                        if (wParam != IntPtr.Zero)
                        {
                            if (m_selection_tree_controls.Left.HostHWnd == hwnd)
                            {
                                m_vm.m_trees.Left.ForceRedraw();
                            }
                            else if (m_selection_tree_controls.Right.HostHWnd == hwnd)
                            {
                                m_vm.m_trees.Right.ForceRedraw();
                            }
                        }
                    }
                    break;
            }

            // The message is never marked handled, so normal processing of WM_ENABLE and all other
            // messages continues.
            handled = false;
            return IntPtr.Zero;
        }

        /// <summary>
        /// Enter pushes the text box value to its binding source immediately instead of waiting for
        /// focus to leave.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                return;
            }

            ((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
        /// <summary>
        /// Returns when the state is Uninitialised, so a second call after a completed teardown
        /// does nothing.
        /// </summary>
        void CleanUp()
        {
            if (m_setup_state == SetupState.Uninitialised)
            {
                return;
            }

            if (((m_vm == null) || (m_vm.m_trees == null)))
            {
                return;
            }

            // Proxies are destroyed from the highest index down, and each slot is nulled so the VM
            // holds no destroyed proxy.
            for (Int32 tree_idx = (m_vm.m_trees.Count() - 1); tree_idx >= 0; tree_idx--)
            {
                m_trees_proxy_creator.Destroy((Api.Interop.LcOdpClashSelectTreesProxyCreatorEnum)tree_idx);
                m_vm.m_trees[tree_idx] = null;
            }

            foreach (SelectionTreeHwndHost host in m_selection_tree_controls)
            {
                host.MessageHook -= ControlMsgFilter;
                host.Dispose();
            }
            // After this, SelectTab_InitialisationChanged and vm_OnDisposing see a null pair and
            // skip their work.
            m_selection_tree_controls = null;
            m_setup_state = SetupState.Uninitialised;
        }

        /// <summary>
        /// Indexed by the same slot numbers as m_vm.m_trees and m_selection_tree_area.
        /// </summary>
        Stereo<SelectionTreeHwndHost> m_selection_tree_controls = new Stereo<SelectionTreeHwndHost>();
        Stereo<Border> m_selection_tree_area = new Stereo<Border>();
        SelectTabVM m_vm;
        /// <summary>
        /// Stages advance in order: HasHost once the proxies and hosts exist, HasWindow once slot 0
        /// is initialised, and Complete once the selections are copied.
        /// </summary>
        enum SetupState
        {
            Uninitialised,
            HasHost,
            HasWindow,
            Complete
        }
        SetupState m_setup_state;
        Api.Interop.LcOdpClashSelectTreesPropertySheetCreator m_trees_proxy_creator;
    }
}
