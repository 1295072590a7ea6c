/*
 * Header control that shares its host window's view model. The admin button calls the view model's
 * LaunchAdmin, and the projects button sends the host back to project selection through
 * CurrentConfig.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    /// <summary>
    /// Interaction logic for ModelSelectionHeader.xaml
    /// </summary>
    public partial class ModelSelectionHeader : UserControl
    {
        public ModelSelectionHeader(GluePluginMainWindow host)
        {
            this.InitializeComponent();
            MainWindow = host;
            this.DataContext = host.DataContext;
            MainWindowContext = this.DataContext as GluePluginMainWindowVM;
        }

        private void AdminButton_Click(object sender, RoutedEventArgs e)
        {
            MainWindowContext.LaunchAdmin();
        }

        private void ProjectsButton_Click(object sender, RoutedEventArgs e)
        {
            // This rebuilds every row, replacing this header too; it does nothing if the host is
            // already on OpenProject.
            MainWindow.CurrentConfig = GluePluginMainWindow.PaneConfig.OpenProject;
        }

        private GluePluginMainWindow MainWindow { get; set; }
        private GluePluginMainWindowVM MainWindowContext { get; set; }
    }
}
