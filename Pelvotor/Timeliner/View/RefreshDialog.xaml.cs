using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Timeliner.View
{
  /// <summary>
  /// Interaction logic for RefreshDialog.xaml
  /// </summary>
  public partial class RefreshDialog : UserControl
  {
    public RefreshDialog()
    {
      // The layout lives entirely in the XAML.
      InitializeComponent();
    }
  }
}
