/*
 * Code-behind for the orientation tab panel; it only loads its XAML, and FileOptionsDialog
 * supplies FileOptionsOrientationVM as its DataContext.
 */
using Autodesk.Pelvotor.Roamer.Interop;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Interaction logic for FileOptionsOrientationPanel.xaml.
    /// </summary>
    public partial class FileOptionsOrientationPanel : UserControl
    {
        public FileOptionsOrientationPanel()
        {
            InitializeComponent();
        }
    }
}
