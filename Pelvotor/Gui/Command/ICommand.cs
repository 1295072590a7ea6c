using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

namespace Autodesk.Pelvotor.Gui.Command
{
  /// <summary>
  /// Defines an named index for the command ref command ref types.
  /// </summary>

  public enum CommandRefTypes
  {
    /// <summary>
    /// A command ref type of command reference.
    /// </summary>
    
    CommandRef,
    
    /// <summary>
    /// A command ref type of separator.
    /// </summary>
    
    Separator,
    
    /// <summary>
    /// A command ref type of placeholder.
    /// </summary>
    
    Placeholder
  };

  /// <summary>
  /// Defines an named index for the NWCommand command types.
  /// </summary>

  public enum CommandTypes
  {
    /// <summary>
    /// A command type of command.
    /// </summary>
    
    Command,
    
    /// <summary>
    /// A command type of float command.
    /// </summary>
    
    FloatCommand,
    
    /// <summary>
    /// A command type of integer command.
    /// </summary>
    
    IntCommand,
    
    /// <summary>
    /// A command type of string command.
    /// </summary>
    
    StringCommand,
    
    /// <summary>
    /// A command type of color command.
    /// </summary>
    
    ColorCommand,
    
    /// <summary>
    /// A command type of combo command.
    /// </summary>
    
    ComboCommand,
    
    /// <summary>
    /// A command type of tree combo command.
    /// </summary>
    
    TreeComboCommand
  };

  /// <summary>
  /// Defines a delegate function for a toggle command execute handler.
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>

  public delegate void CommandExecuteHandler(ToggleCommand cmd);

  /// <summary>
  /// Define a delegate function for a toggle command can execute handler.
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>

  public delegate void CommandCanExecuteHandler(ToggleCommand cmd);

  /// <summary>
  /// Defines a delegate function for a double valued command execute handler.
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>
  /// <param name="e">    The NWFloatCommandEventArgs to process</param>
  public delegate void FloatCommandExecuteHandler(FloatCommand cmd,
    FloatCommandEventArgs e);

  /// <summary>
  /// Define a delegate function for a double valued command can execute handler
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>

  public delegate void FloatCommandCanExecuteHandler(FloatCommand cmd);

  /// <summary>
  /// Defines a delegate function for an integer valued command execute handler.
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>
  /// <param name="e">    The NWIntCommandEventArgs to process</param>
  public delegate void IntCommandExecuteHandler(IntCommand cmd,
    IntCommandEventArgs e);

  /// <summary>
  /// Define a delegate function for an integer valued command can execute handler
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>

  public delegate void IntCommandCanExecuteHandler(IntCommand cmd);

  /// <summary>
  /// Defines a delegate function for a string valued command execute handler.
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>
  /// <param name="e">    The StringCommandEventArgs to process. </param>

  public delegate void StringCommandExecuteHandler(StringCommand cmd, StringCommandEventArgs e);

  /// <summary>
  /// Define a delegate function for a string valued command can execute handler
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>

  public delegate void StringCommandCanExecuteHandler(StringCommand cmd);

  /// <summary>
  /// Defines a delegate function for a color valued command execute handler.
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>
  /// <param name="e">    The ColorCommandEventArgs to process. </param>

  public delegate void ColorCommandExecuteHandler(ColorCommand cmd, ColorCommandEventArgs e);

  /// <summary>
  /// Define a delegate function for a color valued command can execute handler
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>

  public delegate void ColorCommandCanExecuteHandler(ColorCommand cmd);

  /// <summary>
  /// Define a delegate function for integer valued combobox command execute handler.
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>
  /// <param name="e">    The ComboCommandEventArgs to process. </param>

  public delegate void ComboCommandExecuteHandler(ComboCommand cmd, ComboCommandEventArgs e);

  /// <summary>
  /// Define a delegate function for integer valued command can execute handler
  /// </summary>
  /// 
  /// <param name="cmd"> The command. </param>

  public delegate void ComboCommandCanExecuteHandler(ComboCommand cmd);

  /// <summary>
  /// Define a delegate function for tree valued combobox command execute handler.
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>
  /// <param name="e">    The TreeComboEventArgs to process. </param>

  public delegate void TreeComboCommandExecuteHandler(TreeComboCommand cmd,
    TreeComboCommandEventArgs e);

  /// <summary>
  /// Define a delegate function for tree valued command can execute handler
  /// </summary>
  ///
  /// <param name="cmd">  The command. </param>

  public delegate void TreeComboCommandCanExecuteHandler(TreeComboCommand cmd);

  /// <summary>
  /// Define a delegate function for a command initialise handler.
  /// </summary>
  ///
  /// <param name="commandProps">  The command properties. </param>
  ///
  /// <returns>   The IBaseCommand. </returns>

  public delegate IBaseCommand CommandInitializer(IBaseCommandDefinition commandProps);

  /// <summary>
  /// Define a delegate function for a command ref initialise handler.
  /// </summary>
  ///
  /// <param name="commandRefProps">  The command ref properties. </param>
  ///
  /// <returns>   The IBaseCommand. </returns>

  public delegate IBaseCommand CommandRefInitializer(ICommandRefDefinition commandRefProps);

  /// <summary>
  /// Define a delegate function for a PopupMenu Init event handler.
  /// </summary>
  ///
  /// <param name="cmd">  The Popup Menu that triggers the event. </param>

  public delegate void PopupInitHandler(PopupMenu cmd);

  /// <summary>
  /// Define a delegate function for a PopupMenu Opening event handler.
  /// </summary>
  ///
  /// <param name="cmd">  The Popup Menu that triggers the event. </param>

  public delegate void PopupOpeningHandler(PopupMenu cmd);

  /// <summary>
  /// Define a delegate function for handling a popup closed event.
  /// </summary>
  ///
  /// <param name="cmd">  The Popup Menu that triggers the event. </param>

  public delegate void PopupClosedHandler(PopupMenu cmd);

  /// <summary>
  /// Event handler. Called by command for command change.
  /// </summary>

  public delegate void CommandChangedEventHandler(IBaseCommand command);
}
