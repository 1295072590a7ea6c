// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.CommandHandlerPlugin, a plug-in that runs the
// commands its [Command] attributes declare, and says which of them (and of its ribbon tabs) can run.
namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class CommandHandlerPlugin : Plugin
    {
        /// <summary>Runs the command; 0 is success.</summary>
        public abstract int ExecuteCommand(string commandId, params string[] parameters);

        public virtual CommandState CanExecuteCommand(string commandId)
        {
            return new CommandState(true);
        }

        public virtual bool CanExecuteRibbonTab(string ribbonTabId)
        {
            return true;
        }

        public virtual bool TryShowCommandHelp(string commandId)
        {
            return false;
        }
    }
}
