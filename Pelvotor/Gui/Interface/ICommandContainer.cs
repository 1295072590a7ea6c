using System;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Gui.Interface {
    // Interfaces defining access to command bars, menus

    /// <summary>
    /// Defines generic command containter.
    /// </summary>
    public interface ICommandContainer {
        /// <summary>
        /// Container unique identifier.
        /// </summary>
        string Id {
            // Id is the key used by CommandBarCollection and PopupMenuCollection, so it must be
            // unique and non-null and must stay stable once added.
            get;
        }

        /// <summary>
        /// Add command to be appended. 
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <returns>index of inserted command.</returns>
        int AddItem(string commandId);

        /// <summary>
        /// Add command to be appended. 
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <param name="differentText">text to use instead of command text.</param>
        /// <returns>index of inserted command.</returns>
        int AddItem(string commandId, string differentText);

        /// <summary>
        /// Add command to be appended. 
        /// </summary>
        /// <param name="commandItem"><see cref="Autodesk.Pelvotor.Gui.Interface.IToolbarCommand"/> object containing command to be added.</param>
        /// <returns>index of inserted command.</returns>
        int AddItem(IToolbarCommand commandItem);

        /// <summary>
        /// Add command to be appended. 
        /// </summary>
        /// <param name="commandItem"><see cref="Autodesk.Pelvotor.Gui.Interface.IToolbarCommand"/> object containing command to be added.</param>
        /// <param name="differentText">text to use instead of command text.</param>
        /// <returns>index of inserted command.</returns>
        int AddItem(IToolbarCommand commandItem, string differentText);

        /// <summary>
        /// Insert command after index.
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <param name="index">Index to insert.</param>
        /// <returns>index of inserted command.</returns>
        int InsertItem(string commandId, int index);

        /// <summary>
        /// Insert command after index.
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <param name="differentText">text to use instead of command text.</param>
        /// <param name="index">Index to insert.</param>
        /// <returns>index of inserted command.</returns>
        int InsertItem(string commandId, string differentText, int index);

        /// <summary>
        /// Insert command after index.
        /// </summary>
        /// <param name="commandItem"><see cref="Autodesk.Pelvotor.Gui.Interface.IToolbarCommand"/> object containing command to be added.</param>
        /// <param name="index">Index to insert.</param>
        /// <returns>index of inserted command.</returns>
        int InsertItem(IToolbarCommand commandItem, int index);

        /// <summary>
        /// Insert command after index.
        /// </summary>
        /// <param name="commandItem"><see cref="Autodesk.Pelvotor.Gui.Interface.IToolbarCommand"/> object containing command to be added.</param>
        /// <param name="differentText">text to use instead of command text.</param>
        /// <param name="index">>Index to insert.</param>
        /// <returns>index of inserted command.</returns>
        int InsertItem(IToolbarCommand commandItem, string differentText, int index);

        /// <summary>
        /// Add separator at end of command list.
        /// </summary>
        /// <returns>index of separator.</returns>
        int AddSeparator();

        /// <summary>
        /// Insert separator after index.
        /// </summary>
        /// <param name="index">index of command.</param>
        /// <returns>index of inserted separator.</returns>
        int InsertSeparator(int index);

        /// <summary>
        /// Add placeholder at end of command list.
        /// </summary>
        /// <returns>index of placeholder.</returns>
        int AddPlaceholder();

        /// <summary>
        /// Insert placeholder after index.
        /// </summary>
        /// <param name="index">index of command.</param>
        /// <returns>index of inserted placeholder.</returns>
        int InsertPlaceholder(int index);

        /// <summary>
        /// Add new menu as new command in container.
        /// </summary>
        /// <param name="menuItem">New menu.</param>
        /// <returns>Return newe popup menu.</returns>
        IMenu AddPopupMenu(IMenu menuItem);

        /// <summary>
        /// Add a new menu to the container.
        /// </summary>
        /// <param name="itemText">New menu text.</param>
        /// <returns>Return new popup menu.</returns>
        IMenu AddPopupMenu(string itemText);

        /// <summary>
        /// Insert a new menu in the container.
        /// </summary>
        /// <param name="menuItem">New menu.</param>
        /// <param name="index">index.</param>
        /// <returns>Return new popup menu.</returns>
        IMenu InsertPopupMenu(IMenu menuItem, int index);

        /// <summary>
        /// Insert a new menu to the container.
        /// </summary>
        /// <param name="itemText">New menu text.</param>
        /// <param name="index">index.</param>
        /// <returns>Return new popup menu.</returns>
        IMenu InsertPopupMenu(string itemText, int index);

        /// <summary>
        /// Add dynamic command to be appended. 
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <returns>Dynamic command added.</returns>
        IToolbarCommand AddDynamicItem(string commandId);

        /// <summary>
        /// Add dynamic command to be appended. 
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <param name="isMenu">Falg to determine whether it is menu.</param>
        /// <returns>Dynamic command added.</returns>
        IToolbarCommand AddDynamicItem(string commandId, bool isMenu);

        /// <summary>
        /// Insert dynamic command after index.
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <param name="index">Index to insert.</param>
        /// <returns>Dynamic command added.</returns>
        IToolbarCommand InsertDynamicItem(string commandId, int index);

        /// <summary>
        /// Insert dynamic command after index.
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <param name="isMenu">Falg to determine whether it is menu.</param>
        /// <param name="index">Index to insert.</param>
        /// <returns>Dynamic command added.</returns>
        IToolbarCommand InsertDynamicItem(string commandId, bool isMenu, int index);

        /// <summary>
        /// Clear dynamic items from container.
        /// </summary>
        void ClearDynamicItems();

        /// <summary>
        /// Does container contain this command.
        /// </summary>
        /// <param name="commandItem"><see cref="Autodesk.Pelvotor.Gui.Interface.IToolbarCommand"/> object containing command to be added.</param>
        /// <returns>Is the object contained there.</returns>
        bool Contains(IToolbarCommand commandItem);

        /// <summary>
        /// Does container contain this command.
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <returns>Is the object contained there.</returns>
        bool Contains(string commandId);

        /// <summary>
        /// Does container contain this command that is at a specific position?
        /// </summary>
        /// <param name="itemId">identifier of the command.</param>
        /// <param name="position">position to look.</param>
        /// <returns>Is the item contained?.</returns>
        bool Contains(string itemId, int position);

        /// <summary>
        /// Remove command.
        /// </summary>
        /// <param name="commandItem"><see cref="Autodesk.Pelvotor.Gui.Interface.IToolbarCommand"/> object containing command to be added.</param>
        void RemoveItem(IToolbarCommand commandItem);

        /// <summary>
        /// Remove command.
        /// </summary>
        /// <param name="index">index of command to remove.</param>
        void RemoveItem(int index);

        /// <summary>
        /// Remove this menu.
        /// </summary>
        /// <param name="menuItem">The menuItem to remove.</param>
        void RemovePopupMenu(IMenu menuItem);

        /// <summary>
        /// Remove all commands. 
        /// </summary>
        void Clear();

        /// <summary>
        /// Retrieve a command.
        /// </summary>
        /// <param name="commandItem"><see cref="Autodesk.Pelvotor.Gui.Interface.IToolbarCommand"/> object containing command to be added.</param>
        /// <returns>index of command.</returns>
        int IndexOf(IToolbarCommand commandItem);

        /// <summary>
        /// Retrieve a command.
        /// </summary>
        /// <param name="commandId">command identifier.</param>
        /// <returns>index of command.</returns>
        int IndexOf(string commandId);

        /// <summary>
        /// Retrieve a command by id.
        /// </summary>
        /// <param name="commandId">Command identifier.</param>
        /// <returns>The specified command.</returns>
        IToolbarCommand GetCommand(string commandId);

        /// <summary>
        /// Retrieve all commands of container.
        /// </summary>
        /// <returns>readonly list of commands.</returns>
        ReadOnlyCollection<IToolbarCommand> GetCommands();

        /// <summary>
        /// Get the place holder index.
        /// </summary>
        /// <returns>index of placeholder.</returns>
        int GetPlaceholder();

        /// <summary>
        /// Find the separator num n.
        /// </summary>
        /// <param name="n">N.</param>
        /// <returns>index of separator.</returns>
        int FindSeparator(int n);

        /// <summary>
        /// Number of commands.
        /// </summary>
        int Count {
            // Count includes separators and placeholders as well as commands, since they take
            // indexes too.
            get;
        }

        /// <summary>
        /// Is the command container enabled.
        /// </summary>
        bool Enabled {
            get;
            set;
        }

        /// <summary>
        /// Is the command container visible.
        /// </summary>
        bool Visible {
            get;
            set;
        }
    }
}
