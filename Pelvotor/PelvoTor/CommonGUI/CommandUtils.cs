using PelvoTor.Gui.Interface;
using PelvoTor.Gui.ToolkitWrappers;

namespace PelvoTor.CommonGUI {
    /// <summary>
    /// Utility functions for handling NWCommands
    /// </summary>
    public static class CommandUtils {

        /// <summary>
        /// Gets the specified command given the registered name and the custom prefix
        /// </summary>
        /// <param name="leafName">The leaf name of the command</param>
        /// <param name="prefix">The prefix used to uniquely identify all entries for this component</param>
        /// <returns>The specified command, or NULL if no command with the specified name exists in the system</returns>
        public static ICommand GetCommand(string leafName, string prefix) {
            // A null or empty prefix means the leaf name is already the full name; otherwise
            // prefix and leaf are joined with no separator, so the prefix must carry its own
            // trailing delimiter.
            if (string.IsNullOrEmpty(prefix))
                return GetCommand(leafName);
            else
                return GetCommand(prefix + leafName);
        }

        /// <summary>
        /// Gets the specified command given the full registered name
        /// </summary>
        /// <param name="fullName">The full namespace-style path which can be used to uniquely identify the command among all commands in the system</param>
        /// <returns>The specified command, or NULL if no command with the specified name exists in the system</returns>
        /// <remarks>
        /// Use GetCommand(string, string) to combine your prefix with a leaf if you don't have a full path for the entity
        /// </remarks>
        public static ICommand GetCommand(string fullName) {
            // Depends on the application main window and its command manager already existing;
            // calling before that is set up will fail.
            ICommand command = NWForm.ApplicationMainWnd.CommandManager.GetCommand(fullName);
            return command;
        }

        /// <summary>
        /// Sets up the callbacks for this command.
        /// </summary>
        /// <param name="fullname">The full name of the command to set up</param>
        /// <param name="click">The 'click' event handler (may be NULL if this command has no click functionality)</param>
        /// <param name="update">The 'update' event handler (may be NULL if this command has no update functionality)</param>
        /// <returns>True if any event handler for this command was set</returns>
        public static bool SetUpCommand(string fullname, NWCommandEventHandler click, NWCommandEventHandler update) {
            return SetUpCommand(GetCommand(fullname), click, update);
        }

		/// <summary>
		/// Update all commands the application
		/// </summary>
		public static void UpdateCommands() {
			// The cast assumes the main window's command manager is an NWCommandManager; any other
			// implementation throws InvalidCastException here.
			NWCommandManager manager = (NWCommandManager)NWForm.ApplicationMainWnd.CommandManager;
			manager.UpdateCommands();
		}

        /// <summary>
        /// Sets up the callbacks for this command.
        /// </summary>
        /// <param name="cmd">The command to set up</param>
        /// <param name="click">The 'click' event handler (may be NULL if this command has no click functionality)</param>
        /// <param name="update">The 'update' event handler (may be NULL if this command has no update functionality)</param>
        /// <returns>True if any event handler for this command was set</returns>
        public static bool SetUpCommand(ICommand cmd, NWCommandEventHandler click, NWCommandEventHandler update) {
            // A missing command is reported as false rather than an error, so callers can wire
            // optional commands without checking first.
            if (cmd == null)
                return false;

            bool set = false;
            // Only non-null handlers are assigned, so passing null leaves any handler already on
            // the command untouched instead of clearing it.
            if (click != null) {
                cmd.ClickHandler = click;
                set = true;
            }

            if (update != null) {
                cmd.UpdateHandler = update;
                set = true;
            }

            // True if either handler was assigned; false when the command exists but both handlers
            // were null.
            return set;
        }

        /// <summary>
        /// Gets the interface for an existing menu
        /// </summary>
        /// <param name="leafName">The leaf name of the menu</param>
        /// <param name="prefix">The prefix used to uniquely identify all entries for this component</param>
        /// <returns>The specified menu, or NULL if no menu with the specified name exists in the system</returns>
        public static IMenu GetMenu(string leafName, string prefix) {
            // Same joining rule as GetCommand: prefix and leaf are concatenated directly when a
            // prefix is given.
            if (!string.IsNullOrEmpty(prefix))
                return NWForm.ApplicationMainWnd.CommandManager.GetMenu(prefix + leafName);
            else
                return NWForm.ApplicationMainWnd.CommandManager.GetMenu(leafName);
        }

        /// <summary>
        /// Gets the interface for an existing menu
        /// </summary>
        /// <param name="fullname">The full namespace-style path which can be used to uniquely identify the menu among all menus in the system</param>
        /// <returns>The specified menu, or NULL if no menu with the specified name exists in the system</returns>
        ///<remarks>
        ///Use the GetMenu(string, string) prefix to combine your prefix with a leaf if you don't have a full path for the entity
        ///</remarks>
        public static IMenu GetMenu(string fullname) {
            return NWForm.ApplicationMainWnd.CommandManager.GetMenu(fullname);
        }

    }
}
