using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    /// <summary>
    /// Interaction logic for PointInfoView.xaml
    /// </summary>
    public partial class PointInfoView : UserControl
    {
    }
}
