/*
 * Header control for project selection that only loads its XAML and shares the host window's data
 * context, so its bindings read the window's view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    /// <summary>
    /// Interaction logic for ProjectSelectionHeader.xaml
    /// </summary>
    public partial class ProjectSelectionHeader : UserControl
    {
        public ProjectSelectionHeader(Window host)
        {
            InitializeComponent();

            this.DataContext = host.DataContext;
        }
    }
}
