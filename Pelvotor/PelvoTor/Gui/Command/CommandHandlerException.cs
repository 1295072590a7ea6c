using System;

namespace PelvoTor.Gui.Command
{
  /// <summary>
  /// Exceptions for PelvoTor Plugin Command class
  /// </summary>
  public class CommandHandlerException : System.Exception
  {
    /// <summary>
    /// Exception raised for command handler failures.
    /// </summary>
    public CommandHandlerException() { }
    public CommandHandlerException(string message)
        : base(message) { }
    public CommandHandlerException(string message, Exception inner)
        : base(message, inner) { }
  }
}
