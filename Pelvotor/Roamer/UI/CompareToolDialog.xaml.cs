/*
 * Hosts the compare options dialog: it binds a new CompareToolDialogVM, and on OK it queues that
 * view model's compare run before the base OK handling goes ahead.
 */
using System;
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;

#nullable disable

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Interaction logic for CompareToolDialog.xaml
    /// </summary>
    public partial class CompareToolDialog : OKCancelDialog
    {
        private CompareToolDialogVM m_vm;

        public CompareToolDialog()
        {
            InitializeComponent();
            m_vm = new CompareToolDialogVM();
            DataContext = m_vm;
        }

        protected override void OnOK()
        {
            // BeginInvoke queues the compare, so it runs after this handler and base.OnOK have
            // returned.
            Dispatcher.BeginInvoke(new Action(() => m_vm.PerformCompare()));
            base.OnOK();
        }
    }
}
