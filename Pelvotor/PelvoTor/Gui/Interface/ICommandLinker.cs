/*
 * Runs command actions (execute, update, popup open and close) and exposes the command manager,
 * handler manager and command creator it connects.
 */
using System;
namespace PelvoTor.Gui.Interface
{
  public interface ICommandLinker : ICommandHandler
  {
    void DoCmd(ICommand command);
    void DoUpdateCmd(ICommand command);
    void DoCmdPopup(ICommand command);
    void DoPopupClosed(ICommand command);
    ICommandManager CommandManager { get; }
    ICommandHandlerManager CommandHandlers { get; }
    ICommandCreator CommandCreator { get; }
    event EventHandler CommandManagerCreated;
  }
}
