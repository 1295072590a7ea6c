// Code-behind of the sheet browser's view (MultiSheetView.xaml, written for MultiSheetDockPane).
using System.Windows.Controls;

namespace Autodesk.Pelvotor.MultiSheet.View
{
    public partial class MultiSheetView : UserControl
    {
        public MultiSheetView()
        {
            InitializeComponent();
        }
    }
}
