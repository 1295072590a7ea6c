using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Represents a command that toggles a Boolean value.
    /// </summary>
    public interface IToggleCommand : IBaseCommand, IHelp
    {
        /// <summary>
        /// Executes the command. 
        /// </summary>
        /// <param name="parameter">A command parameter that cannot be resolved by a data store outside the command, such as an index or instance reference.</param>
        /// <param name="context">An interface that provides execution contextual information.</param>
        void Execute(object parameter, LcUCIPExecutionContext context);
        /// <summary>
        /// Determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">A command parameter that cannot be resolved by a data store outside the command, such as an index or instance reference.</param>
        /// <param name="toggledOn">True if the the state of the command is toggled on, false if the state is toggled off.</param>
        /// <param name="configId">Known at design time.</param>
        /// <returns>True if the command can execute; otherwise, false.</returns>
        bool CanExecute(object parameter, out bool toggledOn, out int configId);

        /// <summary>
        /// Determines if the command toggles a value or is one-shot.
        /// </summary>
        bool Toggles { get; }
        /// <summary>
        /// State of the command when it first appears on a toolbar.
        /// </summary>
        bool On { get; }
        /// <summary>
        /// A keyboard shortcut for this command.
        /// </summary>
        NWShortcut Shortcut { get;}
        /// <summary>
        /// Toolbar button icon.
        /// </summary>
        Uri LargeIcon{ get; set; }
        /// <summary>
        /// Tooltip and context menu icon.
        /// </summary>
        Uri Icon { get; set; }

        /// <summary>
        /// If set false the command won't appear in the ribbon UI, but will remain present in toolbars. The default is true.
        /// </summary>
        bool IsRibbonCommand { get; set; }

        /// <summary>
        /// The ribbon tab for the command as described in the ribbon.xml file.
        /// </summary>
        String RibbonTab { get; set; }

        /// <summary>
        /// The name of the panel within the ribbon tab for the command as described in the ribbon.xml file.
        /// </summary>
        String RibbonPanel { get; set; }
    }
}
