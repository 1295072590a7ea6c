using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Triggered when command bar is moved.
    /// </summary>
    /// <param name="sender">Container.</param>
    /// <param name="e">Move explanation/event arguments.</param>
    public delegate void NWCommandBarEventHandler(ICommandContainer sender, NWCommandBarEventArgs e);

    /// <summary>
    /// Central service for the host and add-ins to reach command bars, menus, handlers and saved
    /// layouts.
    /// </summary>
    public interface IToolbarManager {
        /// <summary>
        /// Link new custom commands to the application's runtime code.
        /// </summary>
        ICommandLinker Linker {
            get; set;
        }

        /// <summary>
        /// Get/Set the Pelvotor default command layout.
        /// </summary>
        IToolbarLayout BaseToolbarLayout {
            // Replacing the baseline affects what ResetLayout goes back to.
            get;
            set;
        }

        /// <summary>
        /// Adds a Pelvotor command layout with custom commands to the baseline layout.
        /// </summary>
        /// <param name="addCommands">Commands to add to the baseline.</param>
        void AddToolbarLayout(IToolbarLayout addCommands);

        /// <summary>
        /// Loads the current customized toolbar layout from the user
        /// local configuration file and replaces the baseline commands.
        /// </summary>
        /// <param name="commandLayout">toolbar layout.</param>
        /// <param name="layoutDate">file date/time stamp.</param>
        /// <param name="layoutUpdated">return true if the underlying layout has been updated.</param>
        void LoadToolbarLayout(IToolbarLayout commandLayout, DateTime layoutDate, out bool layoutUpdated);

        /// <summary>
        /// Undo all toolbar customization changes.
        /// </summary>
        void ResetLayout();

        /// <summary>
        /// Controls whether the command bars are enabled.
        /// </summary>
        bool Enabled {
            get;
            set;
        }

        /// <summary>
        /// Controls whether the command bars can be user customized.
        /// </summary>
        bool AllowCustomizeCommands {
            get;
            set;
        }

        /// <summary>
        /// Turn off global drag/drop of command bars.
        /// </summary>
        bool LockCommandBars {
            get;
            set;
        }

        /// <summary>
        /// Number of commands currently loaded.
        /// </summary>
        int CommandCount {
            // CommandCount is the valid range for GetToolbarCommand(int): 0 to CommandCount - 1.
            get;
        }

        /// <summary>
        /// Retrieve toolbar by index.
        /// </summary>
        /// <param name="index">index of command.</param>
        /// <returns><see cref="IToolbarCommand"/> object retrieved.</returns>
        IToolbarCommand GetToolbarCommand(int index);

        /// <summary>
        /// Retrieve toolbar by unique identifier.
        /// </summary>
        /// <param name="uniqueName">Command identifier.</param>
        /// <returns>The IToolbarCommand.</returns>
        IToolbarCommand GetToolbarCommand(string uniqueName);

        /// <summary>
        /// Add a click handler associated with a command.
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <param name="clickHandler">click handler.</param>
        /// <returns>Successfully added?</returns>
        bool AddCommandHandler(string commandId, NWCommandEventHandler clickHandler);

        /// <summary>
        /// Add click/update handler associated with a command.
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <param name="clickHandler">click handler.</param>
        /// <param name="updateHandler">update handler.</param>
        /// <returns>Successfully added?</returns>
        bool AddCommandHandlers(string commandId, NWCommandEventHandler clickHandler, NWCommandEventHandler updateHandler);

        /// <summary>
        /// Add update/popup handlers for a menu.
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <param name="updateHandler">update handler.</param>
        /// <param name="popupHandler">popup handler.</param>
        /// <param name="popupClosedHandler">popup closed handler.</param>
        /// <returns>Successfully added?</returns>
        bool AddPopupMenuHandlers(string commandId, NWCommandEventHandler updateHandler, NWCommandEventHandler popupHandler, NWCommandEventHandler popupClosedHandler);

        /// <summary>
        /// Get menu container by unique name.
        /// </summary>
        /// <param name="uniqueName">Menu name.</param>
        /// <returns>The menu bar.</returns>
        IMenu GetMenu(string uniqueName);

        /// <summary>
        /// Get all the menu bars.
        /// </summary>
        ReadOnlyCollection<IMenu> MenuBars {
            get;
        }

        /// <summary>
        /// Get a specific toolbar.
        /// </summary>
        /// <param name="uniqueName">Name of the toolbar.</param>
        /// <returns>The toolbar.</returns>
        IToolbar GetToolbar(string uniqueName);

        /// <summary>
        /// Get a readonly collection of toolbars.
        /// </summary>
        ReadOnlyCollection<IToolbar> Toolbars {
            get;
        }

        /// <summary>
        /// Return collection of menus and toolbars.
        /// </summary>
        ReadOnlyCollection<ICommandContainer> CommandBars {
            // CommandBars holds both menus and toolbars, so use MenuBars or Toolbars when only one
            // kind is wanted.
            get;
        }

        /// <summary>
        /// Build an XML command layout to save the current layout to its configuration file.
        /// </summary>
        /// <returns>the custom layout document.</returns>
        XmlDocument SaveCustomLayout();

        /// <summary>
        /// Toggle command customization.
        /// </summary>
        void CustomizeCommands();

        /// <summary>
        /// Is the main menu currently active (navigating)?
        /// </summary>
        bool MainMenuActive {
            get;
        }

        /// <summary>
        /// Access to the object that can override UpdateCommand states.
        /// </summary>
        IOverrideCommandUpdate OverrideUpdates {
            // When OverrideUpdates is set, it gets the command list to adjust command states
            // during updates.
            get;
            set;
        }

        /// <summary>
        /// Set command colors.
        /// </summary>
        /// <param name="colors">The colors.</param>
        void SetToolbarColors(ApplicationColorPalette colors);

        /// <summary>
        /// Shows or hides the toolbars.
        /// </summary>
        void ShowToolbars(bool bShow);

        /// <summary>
        /// Return visibility state of toolbars.
        /// </summary>
        bool ToolbarsVisible {
            get;
        }

        /// <summary>
        /// +mouse over event handler. Only triggered if cursor position
        /// changes over a toolbar.
        /// </summary>
        event NWCommandEventHandler CommandMouseHover;

        /// <summary>
        /// Triggered when the mouse leaves a command button.
        /// </summary>
        event NWCommandEventHandler CommandMouseLeave;

        /// <summary>
        /// Triggered when a command is moved.
        /// </summary>
        event NWCommandBarEventHandler CommandBarMoved;

        /// <summary>
        /// Triggered when the custom layout is loaded from the file. This event is triggered
        /// before the Pelvotor UI has been fully constructed.
        /// </summary>
        event EventHandler ToolbarLayoutLoaded;

        /// <summary>
        /// Triggered at the beginning of a command customization session.
        /// </summary>
        event EventHandler BeginCommandCustomize;
    }
}
