/*
 * Info bar control that takes its host window's view model as its DataContext and keeps a
 * reference to the host.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    /// <summary>
    /// Interaction logic for ModelSelectionInfoBar.xaml
    /// </summary>
    public partial class ModelSelectionInfoBar : UserControl
    {
        public ModelSelectionInfoBar(GluePluginMainWindow host)
        {
            this.InitializeComponent();
            // Copied once at construction, so a later change to the host's DataContext is not
            // picked up here.
            this.DataContext = host.DataContext;
            m_mainwindow_host = host;
        }

        private void NewMergedModelButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private GluePluginMainWindow m_mainwindow_host = null;
    }
}
