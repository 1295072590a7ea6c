/*
 * Code-behind for the clash window: resolves a ClashWindowVM as data context and keeps the tests
 * row, its splitter and the expander tooltip in step with the expander's collapsed or expanded
 * state. The row height is not held here but read from and written to the view model's
 * ExpanderHeight, so a size set by dragging the splitter survives a collapse and re-expand.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using Autodesk.Pelvotor.Gui.Roamer;

namespace Autodesk.Pelvotor.Clash {
  /// <summary>
  /// Interaction logic for ClashWindow.xaml
  /// </summary>
  public partial class ClashWindow : UserControl {
    public ClashWindow(IUnityContainer container) {
      this.InitializeComponent();
      this.DataContext = container.Resolve<ClashWindowVM>();
      if(this.testsExpander.IsExpanded) {
        this.testsExpander.ToolTip = ClashDockPane.GetLocalisedString("tests_view_tooltip_expanded");
        this.splitter.IsEnabled = true;
        this.splitter.Visibility = Visibility.Visible;
      } else {
        this.testsExpander.ToolTip = ClashDockPane.GetLocalisedString("tests_view_tooltip_collapsed");
      }
      this.splitter.IsEnabled = false;
      this.splitter.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// The height is saved only while the row has a fixed size, since an Auto row's ActualHeight is
    /// just its content; the row then drops to Auto with no minimum, so only the header shows.
    /// </summary>
    void OnItemDetailsRowCollapsed(object sender, RoutedEventArgs e) {
      if(!testsRow.Height.IsAuto) {
        TestsRowHeight = testsRow.ActualHeight;
      }
      testsRow.MinHeight = 0.0;
      testsRow.Height = GridLength.Auto;
      this.splitter.IsEnabled = false;
      this.splitter.Visibility = Visibility.Collapsed;
      this.testsExpander.ToolTip = ClashDockPane.GetLocalisedString("tests_view_tooltip_collapsed");
    }

    /// <summary>
    /// Restores a 190 minimum and the saved height; NaN, returned when there is no data context,
    /// leaves the row's current height in place.
    /// </summary>
    void OnItemDetailsRowExpanded(object sender, RoutedEventArgs e) {
      this.testsExpander.ToolTip = ClashDockPane.GetLocalisedString("tests_view_tooltip_expanded");
      this.splitter.IsEnabled = true;
      testsRow.MinHeight = 190.0;
      this.splitter.Visibility = Visibility.Visible;
      if(!double.IsNaN(TestsRowHeight)) {
        testsRow.Height = new GridLength(TestsRowHeight);
      }
    }

    private void splitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
      if(!testsRow.Height.IsAuto) {
        TestsRowHeight = testsRow.ActualHeight;
      }
    }

    /// <summary>
    /// Casts DataContext to ClashWindowVM, so any other data context type throws; with no data
    /// context, reads give NaN and writes are dropped.
    /// </summary>
    double TestsRowHeight {
      get {
        if(this.DataContext == null) {
          return double.NaN;
        } else {
          return ((ClashWindowVM)DataContext).ExpanderHeight;
        }
      }
      set {
        if(DataContext != null) {
          ((ClashWindowVM)DataContext).ExpanderHeight = value;
        }
      }
    }
  }
}
