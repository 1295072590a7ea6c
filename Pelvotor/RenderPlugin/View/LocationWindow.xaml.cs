/*
 * A WPF user control whose code only loads its XAML layout, with no data context set here.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.RenderPlugin.VM;

namespace Autodesk.Pelvotor.RenderPlugin.View
{
    /// <summary>
    /// LocationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LocationWindow : UserControl
    {
        public LocationWindow()
        {
            // Builds the child elements from the XAML markup; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
