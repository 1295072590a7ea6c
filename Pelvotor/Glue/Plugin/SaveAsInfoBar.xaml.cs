/*
 * Info bar for the save-as view that loads its XAML and reuses the host window's data context, so
 * its bindings read the same view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    /// <summary>
    /// Interaction logic for SaveAsInfoBar.xaml
    /// </summary>
    public partial class SaveAsInfoBar : UserControl
    {
        public SaveAsInfoBar(GluePluginMainWindow host)
        {
            InitializeComponent();
            this.DataContext = host.DataContext;
        }
    }
}
