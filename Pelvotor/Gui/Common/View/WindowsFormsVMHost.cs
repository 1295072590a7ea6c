/*
 * Shows the view of a Windows Forms view model inside a WPF user control. The HostedVM dependency
 * property holds that view model. Setting it, initialising the control and loading the control all
 * lead to PerformHosting, which lazily creates a WindowsFormsHost as the content and asks the view
 * model to place its view there. Unloading clears and disposes that host and nulls the field, so
 * the next Loaded creates a new host and hosts the view again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public class WindowsFormsVMHost:System.Windows.Controls.UserControl
    {
        static WindowsFormsVMHost()
        {
            // The change callback makes every new HostedVM value rehost at once. The default is
            // null.
            HostedVMProperty = DependencyProperty.Register("HostedVM", typeof(IWindowsFormsVM),
                                                           typeof(WindowsFormsVMHost), new PropertyMetadata(null, HostedVMChanged));
        }

        public WindowsFormsVMHost()
        {
            Initialized += WindowsFormsVMHost_Initialized;
            Loaded += WindowsFormsVMHost_Loaded;
            Unloaded += WindowsFormsVMHost_Unloaded;
        }
        
        public static IWindowsFormsVM GetHostedVM(DependencyObject obj)
        {
            return (IWindowsFormsVM)obj.GetValue(HostedVMProperty);
        }

        public static void SetHostedVM(DependencyObject obj, IWindowsFormsVM value)
        {
            obj.SetValue(HostedVMProperty, value);
        }

        public static DependencyProperty HostedVMProperty;

        private static void HostedVMChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var vmHost = (WindowsFormsVMHost)d;
            vmHost.PerformHosting();
        }

        /// <summary>
        /// The host is created only when the field is null, so repeated calls reuse it and just
        /// call HostView again. A null view model leaves an empty host as the content.
        /// </summary>
        private void PerformHosting()
        {
            if(m_host==null)
            {
                m_host = new WindowsFormsHost();
                Content = m_host;
            }
            IWindowsFormsVM vm = GetHostedVM(this);
            if(vm!=null)
            {
                vm.HostView(m_host);
            }
        }

        WindowsFormsHost m_host;

        /// <summary>
        /// Covers a HostedVM set before initialisation.
        /// </summary>
        private void WindowsFormsVMHost_Initialized(object sender, EventArgs e)
        {
            PerformHosting();
        }

        /// <summary>
        /// Covers a control loaded again after Unloaded dropped the host.
        /// </summary>
        private void WindowsFormsVMHost_Loaded(object sender, RoutedEventArgs e)
        {
            if(m_host==null)
            {
                PerformHosting();
            }
        }

        /// <summary>
        /// Content and Child are cleared before the host is disposed. The null field then tells
        /// Loaded that a new host must be built.
        /// </summary>
        private void WindowsFormsVMHost_Unloaded(object sender, RoutedEventArgs e)
        {
            Content = null;
            m_host.Child = null;
            m_host.Dispose();
            m_host = null;
        }
    }
}
