using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Represents a command that handles a string value parameter.
    /// </summary>
    public interface IStringCommand : IBaseCommand, IHelp
    {
        /// <summary>
        /// Executes the command. 
        /// </summary>
        /// <param name="parameter">A command parameter that cannot be resolved by a data store outside the command, such as an index or instance reference.</param>
        /// <param name="value">The value select by the user.</param>
        /// <param name="context">An interface that provides execution contextual information.</param>
        void Execute(object parameter, string value, LcUCIPExecutionContext context);
        /// <summary>
        /// Determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">A command parameter that cannot be resolved by a data store outside the command, such as an index or instance reference.</param>
        /// <param name="value">A set of valid values and/or a default value for configuration</param>
        /// <param name="configId">Known at design time.</param>
        bool CanExecute(object parameter, out string value, out int configId);
    }
}
