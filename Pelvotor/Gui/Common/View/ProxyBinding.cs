/*
 * Stores one ForwardingCommand per element in an attached property. A single class-wide binding of
 * RoutedCommands.ProxyCommand on every FrameworkElement answers that routed command with the
 * wrapper the handling element carries. The handling element is passed as sender and the event's
 * original source as target, so the wrapper learns both before its wrapped command runs.
 */
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  internal static class ProxyBinding
  {
    static ProxyBinding()
    {
      CommandProperty = DependencyProperty.RegisterAttached(
         "Command",
         typeof(ForwardingCommand),
         typeof(ProxyBinding));

      CommandManager.RegisterClassCommandBinding(
         typeof(FrameworkElement),
         new CommandBinding(RoutedCommands.ProxyCommand,
             new ExecutedRoutedEventHandler(Execute),
             new CanExecuteRoutedEventHandler(CanExecute)));
    }

    public static ForwardingCommand GetCommand(DependencyObject obj)
    {
      return (ForwardingCommand)obj.GetValue(CommandProperty);
    }

    public static void SetCommand(DependencyObject obj, ForwardingCommand value)
    {
      obj.SetValue(CommandProperty, value);
    }

    public static void UnsetCommand(DependencyObject obj)
    {
      // Setting UnsetValue removes the local value, so GetCommand falls back to the property's
      // default of null.
      obj.SetValue(CommandProperty, DependencyProperty.UnsetValue);
    }

    public static DependencyProperty CommandProperty { get; private set; }

    private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      var dep_obj = sender as DependencyObject;
      if (dep_obj != null)
      {
        // For an element without a wrapper, e.CanExecute is left untouched here.
        if (GetCommand(dep_obj) != null)
        {
          e.CanExecute = CommandHelper.CanExecute(
              (IInputElement)sender,
              GetCommand(dep_obj),
              e.Parameter,
              (IInputElement)e.OriginalSource);
        }
      }
    }

    private static void Execute(object sender, ExecutedRoutedEventArgs e)
    {
      var dep_obj = sender as DependencyObject;
      if (dep_obj != null)
      {
        if (GetCommand(dep_obj) != null)
        {
          CommandHelper.Execute(
             (IInputElement)sender,
             GetCommand(dep_obj),
             e.Parameter,
             (IInputElement)e.OriginalSource);
        }
      }
    }
  }
}
