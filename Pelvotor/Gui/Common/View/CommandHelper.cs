/*
 * Runs or queries any ICommand on behalf of an element, choosing how to call it by the kind of
 * command. A RoutedCommand is raised on the target element. A ForwardingCommand is given its
 * sender and target through properties before the call. Any other command is called with the
 * parameter alone. When no target is given, the sender is used as the target. A static flag is set
 * for the duration of CanExecute, and Execute does nothing while it is set, so no command can run
 * while a query is in progress.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  public static class CommandHelper
  {
    /// <summary>
    /// True only inside CanExecute; because it is static, it is shared by all callers on every
    /// element.
    /// </summary>
    private static bool s_updating = false;

    public static void Execute(IInputElement sender, ICommand cmd, object param, IInputElement target = null)
    {
      if (s_updating)
        return;

      if (cmd != null)
      {
        RoutedCommand routed_cmd = cmd as RoutedCommand;
        ForwardingCommand forwarding_cmd = cmd as ForwardingCommand;

        if (routed_cmd != null)
        {
          IInputElement realLogicalTarget = sender;
          if (target != null)
            realLogicalTarget = target;
          routed_cmd.Execute(param, realLogicalTarget);
        }
        else if (forwarding_cmd != null)
        {
          IInputElement realLogicalTarget = sender;
          if (target != null)
            realLogicalTarget = target;

          // These values are stored on the shared command instance, so whatever the most recent
          // Execute or CanExecute call set stays there until the next call.
          forwarding_cmd.Sender = sender;
          forwarding_cmd.CommandTarget = realLogicalTarget;
          forwarding_cmd.Execute(param);
        }
        else
        {
          cmd.Execute(param);
        }
      }
    }

    public static bool CanExecute(IInputElement sender, ICommand cmd, object param, IInputElement target = null)
    {
      try
      {
        s_updating = true;

        if (cmd != null)
        {
          // For a routed command, CanExecute is complicated
          RoutedCommand routed_cmd = cmd as RoutedCommand;
          ForwardingCommand forwarding_cmd = cmd as ForwardingCommand;

          if (routed_cmd != null)
          {
            IInputElement realLogicalTarget = sender;
            if (target != null)
              realLogicalTarget = target;

            // Uses the realLogicalTarget as the target because it needs to be an input element, 
            // not a command target, so it performs a different search.
            if (routed_cmd.CanExecute(param, realLogicalTarget))
            {
              return true;
            }
          }
          else if (forwarding_cmd != null)
          {
            IInputElement realLogicalTarget = sender;
            if (target != null)
            {
              realLogicalTarget = target;
            }

            forwarding_cmd.Sender = sender;
            forwarding_cmd.CommandTarget = realLogicalTarget;

            // The CanExecute could throw a NullReferenceException if the command target 
            // doesn't exists
            if (forwarding_cmd.CanExecute(param))
            {
              return true;
            }
          }
          else
          {
            if (cmd.CanExecute(param))
            {
              return true;
            }
          }
        }

        return false;
      }
      finally
      {
        // Cleared in finally so that an exception thrown by a command's CanExecute does not leave
        // Execute blocked.
        s_updating = false;
      }
    }
  }
}
