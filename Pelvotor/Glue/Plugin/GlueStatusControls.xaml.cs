/*
 * Control whose button passes clicks to its view model; its DataContext must be a
 * GlueStatusControlsVM for the click to work.
 */
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    /// <summary>
    /// Interaction logic for GlueStatusControls.xaml
    /// </summary>
    public partial class GlueStatusControls : UserControl
    {
        public GlueStatusControls()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e) {
            (this.DataContext as GlueStatusControlsVM).Clicked();
        }
    }
}
