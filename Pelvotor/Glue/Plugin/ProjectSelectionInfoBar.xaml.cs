/*
 * Info bar for project selection that only loads its XAML and shares the host window's data
 * context, so its bindings read the window's view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    /// <summary>
    /// Interaction logic for ProjectSelectionInfoBar.xaml
    /// </summary>
    public partial class ProjectSelectionInfoBar : UserControl
    {
        public ProjectSelectionInfoBar(Window host)
        {
            InitializeComponent();

            this.DataContext = host.DataContext;
        }
    }
}
