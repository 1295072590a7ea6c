/*
 * Code-behind for the dialog that edits one rule parameter value, shown on top and kept within the
 * screen.
 */
using System.Windows;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Interaction logic for RuleValue.xaml
    /// </summary>
    partial class RuleValue : OKCancelDialog
    {
        private RuleValueVM m_vm;
        private VariantDataVM m_cached_selected;

        public RuleValue(RuleValueVM vm)
        {
            m_vm = vm;
            // Caches the starting value before InitializeComponent sets up bindings; Loaded puts
            // it back, replacing whatever SelectedValue became during setup.
            m_cached_selected = vm.SelectedValue;

            DataContext = m_vm;
            Topmost = true; // Child dialog so make topmost
            Loaded += new RoutedEventHandler(RuleValue_Loaded);
            SizeChanged += new SizeChangedEventHandler(RuleValue_SizeChanged);
            InitializeComponent();
        }

        private void RuleValue_Loaded(object sender, RoutedEventArgs e)
        {
            m_vm.SelectedValue = m_cached_selected;
            m_cached_selected = null;
        }

        private void RuleValue_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Runs on every resize so the dialog stays within the screen.
            DialogHelper.ClampToScreen(this);
        }
   }
}
