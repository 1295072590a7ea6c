/*
 * A WPF user control that passes its first keyboard focus to the PART_Combo template part. It also
 * exposes a routed Refresh command that reloads the AssigneeVM set as its DataContext.
 */
using Autodesk.Pelvotor.Api;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Roamer.UI
{
  public partial class AssigneeControl : System.Windows.Controls.UserControl
  {
    public static RoutedCommand RefreshCommand = new RoutedCommand("Refresh", typeof(AssigneeControl));
    private UIElement u_combobox;

    public AssigneeControl()
    {
      GotKeyboardFocus += AssigneeControl_GotKeyboardFocus;
      InitializeComponent();

      CommandBindings.Add(new CommandBinding(RefreshCommand, this.RefreshProvider, this.CheckProvider));
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      u_combobox = GetTemplateChild("PART_Combo") as UIElement;
    }

    private void AssigneeControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // Unhooks itself so only the first focus arrival is redirected; later focus moves go
      // wherever the user sends them.
      GotKeyboardFocus -= AssigneeControl_GotKeyboardFocus;
      u_combobox?.Focus();
    }

    private void CheckProvider(object sender, CanExecuteRoutedEventArgs e)
    {
      // Refresh is enabled only while DataContext is an AssigneeVM; handling the query here keeps
      // it from routing further up.
      e.CanExecute = (DataContext as AssigneeVM) != null;
      e.Handled = true;
    }

    private void RefreshProvider(object sender, ExecutedRoutedEventArgs e)
    {
      (DataContext as AssigneeVM)?.ReloadAssignees();
      e.Handled = true;
    }
  }
}
