using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Code behind for user control FillMeasureDataDialog.xaml.
    /// </summary>
    public partial class FillMeasureDataDialog : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the empty Grid declared in the XAML; the control has no
        /// behaviour of its own.
        /// </summary>
        public FillMeasureDataDialog()
        {
            this.InitializeComponent();
        }
    }
}
