using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Represents a one-shot command (a button) that runs when executed.
    /// </summary>
    public interface IExecuteCommand : IBaseCommand, IHelp
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">A command specific parameter.</param>
        /// <param name="context">How the command was started.</param>
        void Execute(object parameter, LcUCIPExecutionContext context);

        /// <summary>
        /// Determines whether the command can execute in its current state.
        /// </summary>
        bool CanExecute(object parameter);
    }
}
