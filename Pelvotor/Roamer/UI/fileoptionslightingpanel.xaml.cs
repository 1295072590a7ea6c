/*
 * Code-behind for the lighting tab panel; it only loads its XAML, and FileOptionsDialog sets its
 * DataContext to the lighting view model.
 */
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Interaction logic for FileOptionsLightingPanel.xaml.
    /// </summary>
    public partial class FileOptionsLightingPanel : UserControl
    {
        public FileOptionsLightingPanel()
        {
            InitializeComponent();
        }
    }
}
