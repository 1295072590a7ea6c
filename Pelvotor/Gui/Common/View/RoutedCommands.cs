using System.Windows.Input;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  using PelvoTor.clr;
  /// <summary>
  /// Central registration of application related actions to simplify use of abstraction
  /// of both commandes and command bindings for the roamer gui
  /// </summary>
  public static class RoutedCommands
  {
    /// <summary>
    /// Publicly visible reference to the proxy command
    /// </summary>
    public static readonly RoutedCommand DelayProxy;

    /// <summary>
    /// A command that is cached to contain a copy of the item to be copied (when executed) 
    /// </summary>
    public static readonly RoutedCommand CopyCommand;

    /// <summary>
    /// A command that is cached to contain the new name of the renamed item (when executed) 
    /// </summary>
    public static readonly RoutedCommand RenameCommand;

    /// <summary>
    /// Secret command simply used to identify proxy commands such that the binding can be
    /// attached regardless of command class and allows the underlying command to be used
    /// </summary>
    internal static readonly RoutedCommand ProxyCommand;

    /// <summary>Raised by an item view when its check box is toggled (see RoutedCommandHandler).</summary>
    public static readonly RoutedCommand ItemChecked = new RoutedCommand("ItemChecked", typeof(RoutedCommands));

    /// <summary>Raised by an item view when it is double clicked (see RoutedCommandHandler).</summary>
    public static readonly RoutedCommand DoubleClicked = new RoutedCommand("DoubleClicked", typeof(RoutedCommands));

    static RoutedCommands()
    {
      // Reuses the built-in Copy text and name so menus show the standard label while commands
      // route to this separate command.
      CopyCommand = new RoutedUICommand(ApplicationCommands.Copy.Text, ApplicationCommands.Copy.Name,
        typeof (RoutedCommands));

      // The fallback text is shown only when the resource lookup does not find the named string.
      RenameCommand = new RoutedUICommand(LookupString("RoamerGUI_Rename", "** Rename **"), "Rename",
        typeof (RoutedCommands), new InputGestureCollection(new InputGesture[] {new KeyGesture(Key.F2)}));

      // Handlers can match on this single instance to recognise proxy commands, whatever the
      // command class.
      ProxyCommand = new RoutedCommand("ProxyCommand", typeof(RoutedCommands));

      // DelayProxy exposes the same instance publicly while ProxyCommand stays internal.
      DelayProxy = ProxyCommand;
    }

    private static string LookupString(string name, string fallback)
    {
      return LcUResource.FindString(name, fallback);
    }
  }
}
