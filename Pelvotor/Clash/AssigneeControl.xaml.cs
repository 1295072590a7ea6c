/*
 * User control with a Refresh routed command that is enabled only while its DataContext is an
 * AssigneeVM, and that reloads that view model's assignees when run.
 */
using System.Windows.Controls;
using System.Windows.Input;


namespace Autodesk.Pelvotor.Clash
{
  public partial class AssigneeControl : UserControl
  {
    public static RoutedCommand RefreshCommand = new RoutedCommand("Refresh", typeof(AssigneeControl));

    public AssigneeControl()
    {
      InitializeComponent();
      // Bound on the control itself, so elements inside it can invoke the command.
      CommandBindings.Add(new CommandBinding(RefreshCommand, RefreshProvider, CheckProvider));
    }

    private void CheckProvider(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = DataContext is AssigneeVM;
      e.Handled = true;
    }

    private void RefreshProvider(object sender, ExecutedRoutedEventArgs e)
    {
      var avm = DataContext as AssigneeVM;
      if (avm != null)
      {
        avm.ReloadAssignees();
      }
      e.Handled = true;
    }
  }
}
