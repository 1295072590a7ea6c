/*
 * Code-behind for the performance tab panel; it only loads its XAML.
 */
using Autodesk.Pelvotor.Roamer.Interop;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public partial class FileOptionsPerformancePanel : UserControl
    {
        public FileOptionsPerformancePanel()
        {
            InitializeComponent();
        }
    }
}
