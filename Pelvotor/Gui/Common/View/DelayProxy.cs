/*
 * Lets XAML attach a command to an element so that invoking it runs the real command 200 ms later.
 * Setting the attached Command wraps the value in a DelayCommand. That wrapper is stored through
 * ProxyBinding on the element and on its command target, where ProxyBinding's routed-command
 * handlers can find it. Replacing or clearing the value first removes and disposes the previous
 * wrapper.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  public static class DelayProxy
  {
    static DelayProxy()
    {
      CommandProperty = DependencyProperty.RegisterAttached(
          "Command",
          typeof(ICommand),
          typeof(DelayProxy),
          new PropertyMetadata(CommandChanged));
    }

    [AttachedPropertyBrowsableForType(typeof(ICommandSource))]
    public static ICommand GetCommand(DependencyObject obj)
    {
      return (ICommand)obj.GetValue(CommandProperty);
    }

    public static void SetCommand(DependencyObject obj, ICommand value)
    {
      obj.SetValue(CommandProperty, value);
    }

    private static void CommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      // Command was removed
      if (e.NewValue == null || e.OldValue != null)
      {
        ForwardingCommand old_cmd = ProxyBinding.GetCommand(sender);
        if (old_cmd != null)
        {
          // Clears the inner binding
          ProxyBinding.UnsetCommand(sender);

          // Clears the binding to the target's command target
          ICommandSource source = sender as ICommandSource;
          if (source != null)
          {
            FrameworkElement target = source.CommandTarget as FrameworkElement;
            if (target != null)
            {
              // Clears the target's entry only if it still holds this wrapper, so a wrapper that
              // another element set there is left alone.
              if (ProxyBinding.GetCommand(target) == old_cmd)
              {
                // Clears the binding because it has not be replaced by something else 
                ProxyBinding.UnsetCommand(target);
              }
            }
          }

          // Disposes the command
          old_cmd.Dispose();
        }
      }

      // Command was added
      if (e.NewValue != null)
      {
        ProxyBinding.SetCommand(sender, new DelayCommand((ICommand)e.NewValue));

        // If it is an ICommandSource, also binds the command target
        ICommandSource source = sender as ICommandSource;
        if (source != null)
        {
          // The command target is read only at this moment, so a CommandTarget assigned later is
          // not given the wrapper.
          FrameworkElement target = source.CommandTarget as FrameworkElement;

          if (target != null)
          {
            ProxyBinding.SetCommand(target, ProxyBinding.GetCommand(sender));
          }
        }
      }
    }

    public static DependencyProperty CommandProperty { get; private set; }
  }

  internal class DelayCommand : ForwardingCommand
  {
    DispatcherTimer m_timer;
    static DispatcherTimer m_current_timer = null;

    public DelayCommand(ICommand real_command)
        : base(real_command)
    {
      m_timer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher.CurrentDispatcher);
      // The timer belongs to the dispatcher of the thread that constructed the command, so the
      // tick and the real execution run on that thread.
      m_timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
      m_timer.Tick += m_timer_Tick;
    }
    protected override void OverrideExecute(object parameter)
    {
      m_current_timer = m_timer;
      // The parameter is held in Tag until the tick. A second call before the tick replaces it, so
      // calls A then B produce one execution with B.
      m_timer.Tag = parameter;
      m_timer.Start();
    }
    private void m_timer_Tick(object sender, EventArgs e)
    {
      DispatcherTimer timer = (DispatcherTimer)sender;
      // Stopping first makes each start fire a single tick rather than repeating every 200 ms.
      timer.Stop();
      ActualExecute(timer.Tag);
      timer.Tag = null;

      m_current_timer = null;
    }
  }
}
