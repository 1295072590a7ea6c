/*
 * Updates a batch of commands in one call, instead of a separate update handler for each command.
 */
using System.Collections.Generic;
namespace PelvoTor.Gui.Interface
{
  public interface IOverrideCommandUpdate
  {
    void UpdateCommands(IList<ICommand> commands);
  }
}
