/*
 * Hosts two native selection tree controls, a left and a right, inside the two Border areas of
 * this WPF control, and ties them to the ItemDetailsVM view model. The constructor resolves the
 * view model and then calls UserControl_Loaded directly, which creates a tree proxy per slot,
 * wraps each in a SingleSelectionTreeHwndHost and places it in its Border. The view model is asked
 * to update its trees only once both hosts report that they are initialised. When the view model
 * is disposing, CleanUp destroys the proxies and disposes the hosts, and the m_needs_to_clean_up
 * flag keeps setup and teardown from running twice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using Autodesk.Pelvotor.Api.Interop;
using Microsoft.Practices.Prism.Events;
using Unity;

namespace Autodesk.Pelvotor.Clash
{
    /// <summary>
    /// Interaction logic for ItemDetailsView.xaml
    /// </summary>
    public partial class ItemDetailsView : UserControl
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ItemDetailsView(IUnityContainer container, IClashService service, IEventAggregator eventAggregator)
        {
            InitializeComponent();

            // The view model must be resolved before UserControl_Loaded runs, because setup fills
            // its m_trees and m_tree_observers.
            m_vm = container.Resolve<ItemDetailsVM>();
            DataContext = m_vm;

            // The pair must exist before UserControl_Loaded assigns its slots by index.
            m_selection_tree_controls = new Stereo<SingleSelectionTreeHwndHost>();

            // Trees are built here at construction time, and any later call to UserControl_Loaded
            // returns at once because the flag is then true.
            UserControl_Loaded(null, null);
        }

        public void SizeChangedEventHandler_SelA(object sender, SizeChangedEventArgs e)
        {
            // Returns early before the tree is hosted, or after the view model has been disposed
            // and m_vm cleared.
            if (SelectionTreeArea_Item1.Child == null || m_vm == null) return;

            var sel_tree = SelectionTreeArea_Item1.Child as SelectionTreeHwndHost;
            // The new size is truncated to whole pixels, so a width of 120.7 becomes 120.
            sel_tree.Resize((int)e.NewSize.Width, (int)e.NewSize.Height);

            // After the host window is resized, the left tree proxy is redrawn so its contents
            // match the new size.
            if (m_vm.m_trees.Left != null)
                m_vm.m_trees.Left.ForceRedraw();
        }

        public void SizeChangedEventHandler_SelB(object sender, SizeChangedEventArgs e)
        {
            if (SelectionTreeArea_Item2.Child == null || m_vm == null) return;

            var sel_tree = SelectionTreeArea_Item2.Child as SelectionTreeHwndHost;
            sel_tree.Resize((int)e.NewSize.Width, (int)e.NewSize.Height);

            // This mirrors the left handler for the right tree.
            if (m_vm.m_trees.Right != null)
                m_vm.m_trees.Right.ForceRedraw();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The flag is only set after setup has completed, so setup runs once until CleanUp
            // clears it.
            if (m_needs_to_clean_up)
            {
                return;
            }
            m_trees_proxy_creator = new LcOdpClashSelectTreeCtrlCreator();
            using (var focus_lock = new FocusLock())
            {
                m_vm.OnDisposing += new EventHandler(vm_OnDisposing);

                var host_areas = new Stereo<Border>();
                host_areas.Left = SelectionTreeArea_Item1;
                host_areas.Right = SelectionTreeArea_Item2;

                // Each index is cast to the creator enum, so the slot order must match that enum's
                // order.
                for (int i = 0; i < m_vm.m_trees.Count(); ++i)
                {
                    m_vm.m_trees[i] = m_trees_proxy_creator.Create((LcOdpClashSelectTreesProxyCreatorEnum)i);

                    // The height is passed before the width, and before the first layout pass
                    // ActualHeight and ActualWidth are 0.
                    m_selection_tree_controls[i] = new SingleSelectionTreeHwndHost(host_areas[i].ActualHeight, host_areas[i].ActualWidth, m_vm.m_tree_observers[i], m_vm.m_trees[i]);

                    host_areas[i].Child = m_selection_tree_controls[i];
                    m_selection_tree_controls[i].MessageHook += new HwndSourceHook(ControlMsgFilter);
                }

                // This covers the case where both hosts are already initialised; otherwise the
                // InitialisationChanged handlers call it later.
                UpdateSelectionTrees();

                m_selection_tree_controls.Left.InitialisationChanged += Trees_InitialisationChanged;
                m_selection_tree_controls.Right.InitialisationChanged += Trees_InitialisationChanged;
            }

            m_needs_to_clean_up = true;
        }

        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated fires on every layout pass, so the tooltips are disabled only on the
            // first one.
            if (m_inherited_tooltips_cancelled)
            {
                return;
            }

            FrameworkElement[] controls = {Item1Label,
                                           Item2Label,
                                           HiglightColorSwatch1,
                                           HiglightColorSwatch2,
                                           this};
            foreach (FrameworkElement element in controls)
            {
                ClashTestUtility.DisableToolTip(element);
            }

            m_inherited_tooltips_cancelled = true;
        }

        private void Trees_InitialisationChanged(object sender, EventArgs e)
        {
            UpdateSelectionTrees();
        }

        private void UpdateSelectionTrees()
        {
            // If only one tree is ready, the call is a no-op.
            if (m_selection_tree_controls.Left.Initialised && m_selection_tree_controls.Right.Initialised)
            {
                m_vm.UpdateSelectionTrees();
            }
        }
        private void CleanUp()
        {
            if (!m_needs_to_clean_up)
            {
                return;
            }

            // When the view model or its trees are missing, this returns with the flag still set.
            if (m_vm == null || m_vm.m_trees == null)
            {
                return;
            }

            // Proxies are destroyed in reverse index order, and each slot is nulled so the view
            // model keeps no destroyed proxy.
            for (int i = m_vm.m_trees.Count() - 1; i >= 0; --i)
            {
                m_trees_proxy_creator.Destroy((LcOdpClashSelectTreesProxyCreatorEnum)i);
                m_vm.m_trees[i] = null;
            }

            m_selection_tree_controls.Left.InitialisationChanged -= Trees_InitialisationChanged;
            m_selection_tree_controls.Right.InitialisationChanged -= Trees_InitialisationChanged;

            foreach (var item in m_selection_tree_controls)
            {
                // A new delegate with the same target and method compares equal, so this removes
                // the hook added in setup.
                item.MessageHook -= new HwndSourceHook(ControlMsgFilter);
                item.Dispose();
            }

            m_selection_tree_controls = null;

            // Clearing the flag makes a repeated CleanUp return early.
            m_needs_to_clean_up = false;
        }

        /// <summary>
        /// HwndSourceHook delegate - attached to the MessageHook of each tree host to filter the treeview messages
        /// </summary>
        /// <param name="handled">Has the msg been handled?</param>
        /// <returns>Message return value</returns>
        private IntPtr ControlMsgFilter(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Every message passes through unhandled with a zero result.
            handled = false;
            return IntPtr.Zero;
        }

        /// <summary>
        /// Detach from the callback event when the view model is being disposed
        /// </summary>
        private void vm_OnDisposing(object sender, EventArgs e)
        {
            // Cleanup must run while m_vm is still set, since CleanUp reads m_vm.m_trees; clearing
            // m_vm afterwards makes the size handlers return early.
            m_vm.OnDisposing -= new EventHandler(vm_OnDisposing);
            CleanUp();
            m_vm = null;
        }

        private ItemDetailsVM m_vm;

        /// <summary>
        /// The 2 single selection tree controls, in a stereo pair (left and right)
        /// </summary>
        private Stereo<SingleSelectionTreeHwndHost> m_selection_tree_controls = null;

        /// <summary>
        /// True between a completed setup and CleanUp.
        /// </summary>
        private bool m_needs_to_clean_up = false;

        private LcOdpClashSelectTreeCtrlCreator m_trees_proxy_creator;
        private bool m_inherited_tooltips_cancelled = false;
    }
}
