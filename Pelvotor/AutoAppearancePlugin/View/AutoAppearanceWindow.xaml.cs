// The appearance profiler pane's view (AutoAppearanceWindow), missing from the files: its code-behind
// in plainest form (the dock pane gives it AutoAppearanceVM as DataContext); Run runs the current
// profile's rules.
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.AutoAppearancePlugin.ViewModel;

namespace Autodesk.Pelvotor.AutoAppearancePlugin.View
{
    public partial class AutoAppearanceWindow : UserControl
    {
        public AutoAppearanceWindow()
        {
            InitializeComponent();
        }

        private void OnRunClicked(object sender, RoutedEventArgs e)
        {
            var vm = AutoAppearanceVM.Instance;
            if (vm.CurrentAppearanceProfile != null)
                vm.RunRules(vm.CurrentAppearanceProfile.Specification);
        }
    }
}
