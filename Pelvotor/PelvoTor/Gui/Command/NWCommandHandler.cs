using System;
using System.Reflection;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Command
{
  /// <summary>
  /// Base class for all command handlers.
  /// </summary>
  public abstract class NWCommandHandler : ICommandHandler
  {
    /// <summary>
    /// Find the method that handles the OnCmd event for a specific ICommand
    /// </summary>
    /// <param name="command">Command to find</param>
    /// <returns>Method handler</returns>
    public NWCommandEventHandler FindClickHandler(ICommand command)
    {
      // The handler naming convention is the command id followed by a suffix, e.g. "Save" maps to
      // Save_OnCmd.
      String methodName = command.Id + "_OnCmd";

      return FindHandler(methodName);
    }

    /// <summary>
    /// Find the method that handles the OnCmdUI event for a specific ICommand
    /// </summary>
    /// <param name="command">Command to find</param>
    /// <returns>Method handler</returns>
    public NWCommandEventHandler FindUpdateHandler(ICommand command)
    {
      String methodName = command.Id + "_OnCmdUI";

      return FindHandler(methodName);
    }

    /// <summary>
    /// Find the method that handles the OnPopup event for a specific ICommand
    /// </summary>
    /// <param name="command">Command to find</param>
    /// <returns>Method handler</returns>
    public NWCommandEventHandler FindPopupHandler(ICommand command)
    {
      String methodName = command.Id + "_OnPopup";
      return FindHandler(methodName);
    }

    /// <summary>
    /// Find the method that handles the OnPopupClosed event for a specific ICommand
    /// </summary>
    /// <param name="command">Command to find</param>
    /// <returns>Method handler</returns>
    public NWCommandEventHandler FindPopupClosedHandler(ICommand command)
    {
      String methodName = command.Id + "_OnPopupClosed";
      return FindHandler(methodName);
    }

    /// <summary>
    /// Find the method that handles the _Init event for a specific ICommand
    /// </summary>
    /// <param name="command">Command to find</param>
    /// <returns>Method handler</returns>
    public NWCommandEventHandler FindInitHandler(ICommand command)
    {
      String methodName = command.Id + "_Init";
      return FindHandler(methodName);
    }

    private NWCommandEventHandler FindHandler(String methodName)
    {
      // Only public instance methods are found, including inherited ones. The method must match
      // NWCommandEventHandler, or CreateDelegate throws.
      MethodInfo mi = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);
      if (mi != null)
      {
        return (NWCommandEventHandler)Delegate.CreateDelegate(
                typeof(NWCommandEventHandler), this, mi);
      }
      // A null result means this handler does not handle that event.
      return null;
    }

  }
}
