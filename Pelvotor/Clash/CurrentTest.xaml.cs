/*
 * Hosts the current-test view, whose data context is a CurrentTestVM resolved from the Unity
 * container when the control is built.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace Autodesk.Pelvotor.Clash {
  /// <summary>
  /// Interaction logic for CurrentTest.xaml
  /// </summary>
  public partial class CurrentTest : System.Windows.Controls.UserControl {
    public CurrentTest(IUnityContainer container) {
      this.InitializeComponent();
      this.DataContext = container.Resolve<CurrentTestVM>();
    }

  }
}
