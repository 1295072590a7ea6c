/*
 * Code-behind for the search pane's WPF view; it only loads the content defined in XAML.
 */
using Autodesk.Pelvotor.MultiSheetSearch.VM;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.MultiSheetSearch.View
{
  /// <summary>
  /// MultiSheetSearchWindow.xaml の相互作用ロジック
  /// </summary>
  public partial class MultiSheetSearchWindow : UserControl
  {
    public MultiSheetSearchWindow()
    {
      this.InitializeComponent();
    }
  }
}
