/*
 * Code-behind for a user control that only loads its XAML layout and adds no behavior.
 */
using System.Windows.Controls;

namespace Autodesk.Pelvotor.RenderPlugin.View.Controls
{
    /// <summary>
    /// Interaction logic for DegreeLatLngView.xaml
    /// </summary>
    public partial class DegreeLatLngView : UserControl
    {
        public DegreeLatLngView()
        {
            InitializeComponent();
        }
    }
}
