/*
 * Modal dialog whose OK handler makes ShowDialog return true.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Common.View;
using System.Windows.Media.Animation;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Interaction logic for GlueServerRegionDlg.xaml
    /// </summary>
    public partial class GlueServerRegionDlg : Window
    {
        public GlueServerRegionDlg() {
            this.InitializeComponent();
        }

        private void OKButton_Clicked(object sender, RoutedEventArgs e) {
            // In WPF, setting DialogResult on a window shown with ShowDialog ends the dialog with
            // that value.
            DialogResult = true;
            Close();
        }
    }
}
