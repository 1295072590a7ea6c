using System;
using System.Collections.ObjectModel;
using System.Xml;
namespace Autodesk.Pelvotor.Gui.Interface
{
  public interface ICommandCreator
  {
    IToolbarCommand CreateCommand(string uniqueName);
    IToolbarCommand CreateCommand(string text, string uniqueName);
  }
#if OLDER_COPY // older copy of ICommandHandlerManager: the newer one (ICommandHandlerManager.cs) is built
  public interface ICommandHandlerManager : ICommandHandler
  {
    void AddHandler(ICommandHandler handler);
  }
#endif
  public interface ICommandManager : ICommandCreator
  {
    ICommandLinker Linker { get; set; }
    ICommandLayout BaseCommandLayout { get; set; }
    void InitBaseLayout();
    void AddCommandLayout(ICommandLayout addCommands);
    /// <summary>
    /// layoutDate is compared with the layout's own data; layoutUpdated reports whether the loaded
    /// layout changed.
    /// </summary>
    void LoadCommandLayout(ICommandLayout commandLayout, DateTime layoutDate, out bool layoutUpdated);
    void ResetLayout();
    bool Enabled { get; set; }
    /// <summary>
    /// When set, receives the list of commands to update in place of the per-command update
    /// handlers.
    /// </summary>
    IOverrideCommandUpdate OverrideUpdates { get; set; }
    bool AllowCustomizeCommands { get; set; }
    bool LockCommandBars { get; set; }
    int CommandCount { get; }
    IToolbarCommand GetCommand(int index);
    IToolbarCommand GetCommand(string uniqueName);
    void InitializeCommand(IToolbarCommand command);
    /// <summary>
    /// Both methods return a bool that reports whether the command Id could be bound.
    /// </summary>
    bool AddCommandHandler(
      string commandId, NWCommandEventHandler clickHandler);
    bool AddCommandHandlers(string commandId, 
      NWCommandEventHandler clickHandler,
      NWCommandEventHandler updateHandler);
    bool AddPopupMenuHandlers(string commandId, 
      NWCommandEventHandler updateHandler, 
      NWCommandEventHandler popupHandler,
      NWCommandEventHandler popupClosedHandler);
    void ShowCommand(string commandId, bool show);
    IMenu GetMenu(string uniqueName);
    ReadOnlyCollection<IMenu> MenuBars { get; }
    IToolbar GetToolbar(string uniqueName);
    ReadOnlyCollection<IToolbar> Toolbars { get; }
    ReadOnlyCollection<ICommandContainer> CommandBars { get; }
    /// <summary>
    /// Writes the user's customised layout as XML; LoadCommandLayout reads it back in.
    /// </summary>
    XmlDocument SaveCustomLayout();
    void CustomizeCommands();
    void InvokeCommand(IToolbarCommand cmd);
    bool MainMenuActive { get; }
    event NWCommandEventHandler CommandMouseHover;
    event NWCommandEventHandler CommandMouseLeave;
    event NWCommandBarEventHandler CommandBarMoved;
    event EventHandler CommandLayoutLoaded;
  }
}
