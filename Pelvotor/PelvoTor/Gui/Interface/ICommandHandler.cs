/*
 * Looks up, for one command, the handler for each of its events: click, update, popup, popup
 * closed, init and button-menu update.
 */
namespace PelvoTor.Gui.Interface
{
  public interface ICommandHandler
  {
    NWCommandEventHandler FindClickHandler(ICommand command);
    NWCommandEventHandler FindUpdateHandler(ICommand command);
    NWCommandEventHandler FindPopupHandler(ICommand command);
    NWCommandEventHandler FindPopupClosedHandler(ICommand command);
    NWCommandEventHandler FindInitHandler(ICommand command);
    NWCommandEventHandler FindButtonMenuUpdateHandler(ICommand command);
  }
}
