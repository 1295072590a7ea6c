using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Janus.Windows.UI.CommandBars;

using iMenu = Autodesk.Pelvotor.Gui.Interface.IMenu;
using iToolbarCommand = Autodesk.Pelvotor.Gui.Interface.IToolbarCommand;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    /// <summary>
    /// Represents a popup menu in a ToolbarManager
    /// Popup menus can contain ToolbarCommands or other ToolbarPopupMenus, and must be
    /// added to a ToolbarManager using a unique name.
    /// </summary>
    public class ToolbarPopupMenu : ToolbarCommand, iMenu, Autodesk.Pelvotor.Gui.Interface.ICommandContainer
    {        
        /// <summary>
        /// Creates an empty menu whose Name is taken from its Key, so the unique name is used for
        /// lookups and display until Text is set.
        /// </summary>
        public ToolbarPopupMenu(string uniqueName)
            : base(uniqueName)
        {            
            this.CommandType = CommandType.Menu;
            this.Name = this.Key;
        }

        /// <summary>
        /// Constructs a ToolbarPopupMenu object, where the menu item text and the 
        /// unique name is specified
        /// This is to overcome the problem when the text and the uniqueName is different
        /// </summary>
        /// <param name="itemText">The menu item text</param>
        /// <param name="uniqueName">A unique name for this popup menu</param>
        public ToolbarPopupMenu(string itemText, string uniqueName)
            : base(uniqueName)
        {
            // The item text is shown to the user while the key stays the unique name, so the two
            // may differ.
            this.Text = itemText;
            this.CommandType = CommandType.Menu;

            /// Cannot allow Text to contain '.'
            /// The context help manager will use the last part of the . name as the help toppic
            while (itemText.EndsWith("."))
                itemText = itemText.TrimEnd('.');

            // Name follows the Key, not the item text, so lookups by name stay tied to the unique
            // name.
            this.Name = this.Key;
        }

        /// <summary>
        /// Builds a menu on top of an existing one, which is how a second placement shows the same
        /// child items as the first.
        /// </summary>
        public ToolbarPopupMenu(ToolbarPopupMenu basePopup)
            : base(basePopup)
        {
        }

        #region Adding and Inserting PopupMenus


        /// <summary>
        /// Adds a popup menu to the end of this popup menu
        /// If a command with this ID has already been added to the manager, this popup menu will be
        /// populated with the same items.
        /// </summary>
        /// <param name="uniqueName">The unique name of this popup menu</param>
        /// <returns>An IMenu object in collection which has been added</returns>
        public iMenu AddPopupMenu(string uniqueName)
        {
            int insertPosition = this.Commands.Count;
            return this.InsertPopupMenu(uniqueName, insertPosition);
        }

        /// <summary>
        /// Adds a popup menu to the end of this popup menu
        /// This is to overcome the problem where the texxt and the uniquername is different 
        /// Please DO NOT remove Difference text if you want to shadow the popup
        /// If a command with this ID has already been added to the manager, this popup menu will be
        /// populated with the same items.
        /// </summary>
        /// <param name="uniqueName">The unique name of this popup menu</param>
        /// <returns>An IMenu object in collection which has been added</returns>
        public iMenu AddPopupMenu(string uniqueName, string differentText)
        {
            int insertPosition = this.Commands.Count;
            return this.InsertPopupMenu(uniqueName, insertPosition, differentText);
        }


        /// <summary>
        /// Adds a popup menu to the end of this popup menu
        /// If a command with this ID has already been added to the manager, this popup menu will be
        /// populated with the same items.
        /// </summary>
        /// <param name="menuItem">The IMenu to be inserted</param>
        /// <returns>An IMenu object in collection which has been added</returns>
        public iMenu AddPopupMenu(iMenu menuItem)
        {
            int insertPosition = this.Commands.Count;
            return this.InsertPopupMenu(menuItem, insertPosition);
        }

        /// <summary>
        /// Inserts a popup menu into this popup menu
        /// If a command with this ID has already been added to the manager, this menu will be
        /// populated with the same child items.
        /// </summary>
        /// <param name="uniqueName">The unique name of this popup menu</param>
        /// <param name="index">The index at which to insert this popup menu</param>
        /// <returns>An IMenu object in collection which has been added</returns>
        public iMenu InsertPopupMenu(string uniqueName, int index)
        {
            // An existing menu under this name is wrapped rather than reused, so every placement
            // shows the same children.
            ToolbarPopupMenu iMenu = null;

            if (this.CommandManager.Commands.Contains(uniqueName))
            {
                // The cast assumes the command registered under this name is a popup menu; any
                // other command type throws here.
                iMenu = new ToolbarPopupMenu(((ToolbarPopupMenu)this.CommandManager.Commands[uniqueName])); 
            }
            else // create it
            {
                iMenu = new ToolbarPopupMenu(uniqueName);
            }

            return this.InsertPopupMenu(iMenu, index);
        }
        /// <summary>
        /// Inserts a popup menu into this popup menu
        /// This is to overcome the problem where the texxt and the uniquername is different 
        /// Please DO NOT remove Difference text if you want to shadow the popup
        /// If a command with this ID has already been added to the manager, this menu will be
        /// populated with the same child items.
        /// </summary>
        /// <param name="uniqueName">The unique name of this popup menu</param>
        /// <param name="index">The index at which to insert this popup menu</param>
        /// <returns>An IMenu object in collection which has been added</returns>
        public iMenu InsertPopupMenu(string uniqueName, int index,string differentText)
        {
            ToolbarPopupMenu iMenu = null;

            // The new menu is looked up again by key afterwards, so the text is set on the
            // instance that actually sits in this menu.
            this.InsertPopupMenu(uniqueName, index);
            //find popup base on id
            iMenu = (ToolbarPopupMenu)this.Commands[uniqueName];
           //set the text for the popup
            iMenu.Text = differentText;

            return iMenu;
        }

        /// <summary>
        /// Inserts a popup menu into this popup menu
        /// If a command with this ID has already been added to the manager, this menu will be
        /// populated with the same child items.
        /// </summary>
        /// <param name="menuItem">The IMenu to be inserted</param>
        /// <param name="index">The index at which to insert this popup menu</param>
        /// <returns>An IMenu object in collection which has been added</returns>
        public iMenu InsertPopupMenu(iMenu menuItem, int index)
        {
            // Only ToolbarPopupMenu instances can be inserted; any other IMenu gives null and
            // leaves the menu unchanged.
            ToolbarPopupMenu iMenu = menuItem as ToolbarPopupMenu;
            if (iMenu != null)
            {
                // Add the popup to the toolbar manager commands
                // If we have not seen a popup menu with this ID before
                
                if (!this.CommandManager.Commands.Contains(iMenu.Key))
                {
                    // The first menu seen with a key becomes the registered original, and this
                    // menu holds a separate instance built from its Id.
                    this.CommandManager.Commands.Add(iMenu);
                    // We use a copy of the popup menu, to avoid possible conflicts
                    iMenu = new ToolbarPopupMenu(iMenu.Id);
                }
                else // We have seen one before
                {
                    // Having a self reference is not a good idea, and we don't want
                    // to add the same popup menu twice in the same position
                    if (object.ReferenceEquals(this.CommandManager.Commands[iMenu.Key], iMenu))
                    {
                        // The registered instance is never placed here directly; a derived copy is
                        // inserted so the original is not parented twice.
                        iMenu = new ToolbarPopupMenu(iMenu);                        
                    }
                }

                // Index runs from 0 to Count; inserting at Count appends.
                this.Commands.Insert(index, iMenu);

                return iMenu;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Dynamic Items

        /// <summary>
        /// Adds a dynamic toolbar item.
        /// </summary>
        /// <param name="commandId"></param>
        /// <returns></returns>
        public iToolbarCommand AddDynamicItem(string commandId)
        {
            // Dynamic items added without a flag are plain commands, not menus.
            int insertPosition = this.Commands.Count;
            return this.InsertDynamicItem(commandId, false, insertPosition);
        }

        public iToolbarCommand AddDynamicItem(string commandId, bool isMenu)
        {
            int insertPosition = this.Commands.Count;
            return this.InsertDynamicItem(commandId, isMenu, insertPosition);
        }

        public iToolbarCommand InsertDynamicItem(string commandId, int index)
        {
            return this.InsertDynamicItem(commandId, false, index);
        }

        /// <summary>
        /// Inserts a dynamic toolbar item.
        /// </summary>
        /// <param name="commandId">The id of the command to insert</param>
        /// <param name="index">The index position at which to insert the command</param>
        /// <returns>The iToolbarCommand previously bound to this id or an empty toolbar command if no command with that id had been bound</returns>
        public iToolbarCommand InsertDynamicItem(string commandId, bool isMenu, int index)
        {
            // If the tool manager already knows about this, remove it
            if (this.CommandManager.Commands.Contains(commandId))
            {
                // Any command already registered under this id is replaced, so calling this again
                // gives a fresh command rather than a duplicate.
                this.CommandManager.Commands.Remove(this.CommandManager.Commands[commandId]);
            }

            // Create the item
            ToolbarCommand toolCommand = null;

            if(isMenu)
            {
                ToolbarPopupMenu popup = new ToolbarPopupMenu(commandId);
                // Popups and commands get the manager's usual setup before being placed, so
                // dynamic items look like static ones.
                ToolbarManager.InitializePopup(popup);
                this.InsertPopupMenu(popup, index);

                toolCommand = popup;
            }
            else
            {
                toolCommand = new ToolbarCommand(commandId);
                ToolbarManager.InitializeCommand(toolCommand, null);

                this.InsertItem(toolCommand, index);
            }

            // Mark it as dynamic
            toolCommand.IsDynamic = true;
            // The flag set here is what ClearDynamicItems later uses to find and remove these
            // items.
            toolCommand.ShowInCustomizeDialog = false;

            return toolCommand;
        }

        /// <summary>
        /// Removes the popup menu with the specified ID
        /// </summary>
        /// <param name="menuItem">The popup menu to remove</param>
        public void RemovePopupMenu(iMenu menuItem)
        {
            ToolbarPopupMenu iMenu = menuItem as ToolbarPopupMenu;
            // The check is by Id, but removal is by instance, so a copy that only shares the Id
            // may not be removed.
            if (iMenu != null && this.Commands.Contains(iMenu.Id))
            {
                this.Commands.Remove(iMenu);
            }
        }

        /// <summary>
        /// Clears all dynamic items from the ToolbarManager
        /// </summary>
        public void ClearDynamicItems()
        {
            // Walks backwards so removing an item does not shift the indexes still to be visited.
            for (int index = this.Commands.Count - 1; index >= 0; index--)
            {
                UICommand command = this.Commands[index];

                // Find the command we added
                UICommand baseCommand = command;
                // Follows BaseCommand back to the root command, because the dynamic flag and Id
                // are held on the command that was registered.
                while (baseCommand.BaseCommand != null)
                    baseCommand = baseCommand.BaseCommand;

                // If it is a ToolbarCommand with children
                ToolbarCommand toolCommand = baseCommand as ToolbarCommand;
                if (toolCommand != null)
                {
                    // Clear any children it has
                    if (toolCommand.Commands.Count > 0)
                    {                        
                        // Child menus are cleared first, so their dynamic items are gone even when
                        // the child menu itself stays.
                        ToolbarPopupMenu toolPopup = toolCommand as ToolbarPopupMenu;
                        if (toolPopup != null)
                            toolPopup.ClearDynamicItems();
                    }

                    if (toolCommand.IsDynamic)
                    {
                        this.Commands.Remove(this.Commands[index]);
                        // Dynamic commands are also removed from the manager's registry, so the
                        // same id can be added again later.
                        this.CommandManager.Commands.Remove(toolCommand);
                    }
                    else if (toolCommand.Id == ToolbarCommand.PlaceholderId)
                    {
                        // Placeholders are removed only from this menu, since they are never
                        // registered with the manager.
                        this.Commands.Remove(this.Commands[index]);
                    }
                }
            }
        }
        #endregion

        #region Add and insert commands to a popup menu
        /// <summary>
        /// Adds a toolbar command to the end of this popup menu.
        /// </summary>
        /// <param name="commandItem">The command item to add to the toolbar</param>
        /// <returns>The index at which this command was added, or -1 if it could not be added</returns>
        public int AddItem(iToolbarCommand commandItem)
        {
            int insertPosition = this.Commands.Count;
            return this.InsertItem(commandItem, insertPosition);
        }
        /// <summary>
        /// Adds a toolbar command to the end of this popup menu.
        /// This is to overcome the problem where the text of the menu is different from uniquename
        /// Please DO NOT remove Difference text if you want to overcome the problem.
        /// </summary>
        /// <param name="commandItem">The command item to add to the toolbar</param>
        /// <returns>The index at which this command was added, or -1 if it could not be added</returns>
        public int AddItem(iToolbarCommand commandItem,string differentText)
        {
            // The text override is applied only when the add succeeds; -1 is returned unchanged.
            int position = this.AddItem(commandItem);
            if(position!=-1)
            {
                iToolbarCommand iCommmand = this.Commands[position] as iToolbarCommand;

                if (iCommmand != null)
                {
                    iCommmand.Text = differentText;
                }            
            }
            return position;
        }

        /// <summary>
        /// Adds a toolbar command to the end of this popup menu
        /// </summary>
        /// <param name="commandId">The id of the command to add</param>
        /// <returns>The index at which this command was added, or -1 if it could not be added</returns>
        public int AddItem(string commandId)
        {
            int insertPosition = this.Commands.Count;
            return this.InsertItem(commandId, insertPosition);
        }

        /// <summary>
        /// Adds a toolbar command to the end of this popup menu
        /// This is to overcome the problem where the text of the menu is different from uniquename
        /// Please DO NOT remove Difference text if you want to overcome the problem.
        /// </summary>
        /// <param name="commandId">The id of the command to add</param>
        /// <returns>The index at which this command was added, or -1 if it could not be added</returns>
        public int AddItem(string commandId,string differentText)
        {
            int position = this.AddItem(commandId);
            if (position != -1)
            {
                iToolbarCommand iCommmand = this.Commands[position] as iToolbarCommand;

                if (iCommmand != null)
                {
                    iCommmand.Text = differentText;
                } 
            }
            return position;
        }
        /// <summary>
        /// Inserts a toolbar command multiple times into the manager
        /// </summary>
        /// <param name="commandItem">The command description used to create the item that will be inserted</param>
        /// <param name="index">The index at which to insert this command</param>
        /// <returns>The index at which the item was inserted, or -1 if it could not be inserted</returns>
        public int InsertItem(iToolbarCommand commandItem, int index)
        {
            ToolbarCommand tbc = commandItem as ToolbarCommand;
            if (tbc != null)
            {
                // Inserts by key, so the item placed in the menu is a copy of the registered
                // command, not commandItem itself.
                return this.InsertItem(tbc.Key, index);
            }
            
            return -1;
        }
        
        /// <summary>
        /// Inserts a toolbar command multiple times into the manager
        /// This is to overcome the problem where the text of the menu is different from uniquename
        /// Please DO NOT remove Difference text if you want to overcome the problem.
        /// </summary>
        /// <param name="commandItem">The command description used to create the item that will be inserted</param>
        /// <param name="index">The index at which to insert this command</param>
        /// <returns>The index at which the item was inserted, or -1 if it could not be inserted</returns>
        public int InsertItem(iToolbarCommand commandItem, string differentText, int index)
        {
            int position = this.InsertItem(commandItem, index);
            if (position != -1)
            {
                iToolbarCommand iCommmand = this.Commands[position] as iToolbarCommand;

                if (iCommmand != null)
                {
                    iCommmand.Text = differentText;
                }
            }

            return position;
        }
        /// <summary>
        /// Inserts a toolbar command multiple times into the manager
        /// </summary>
        /// <param name="commandId">The id of the command to insert</param>
        /// <param name="index">The index at which to insert this command</param>
        /// <returns>The index at which the item was inserted, or -1 if it could not be inserted</returns>
        public int InsertItem(string commandId, int index)
        {
            // Ids not registered with the manager are rejected with -1 instead of creating a new
            // command.
            if (this.CommandManager.Commands.Contains(commandId))
            {
				// Important to make a copy of the command because otherwise you will get problems
				// if it has multiple copies - the clone menu item block above will not work for 
				// command bar menu items. This bug was occuring with the pages menu in 2012, since
				// all of the sub-menus were getting add to separate popups rather than being
				// added as children
				ToolbarCommand command = new ToolbarCommand(((ToolbarCommand)this.CommandManager.Commands[commandId]));
                this.Commands.Insert(index, command);

                // Gives the actual position after insertion, which is the index that the
                // text-override overloads use.
                return this.Commands.IndexOf(command);
            }
            else
            {
                return -1;
            }
        }


        /// <summary>
        /// Inserts a toolbar command multiple times into the manager
        /// </summary>
        /// <param name="commandId">The id of the command to insert</param>
        /// <param name="index">The index at which to insert this command</param>
        /// <returns>The index at which the item was inserted, or -1 if it could not be inserted</returns>
        public int InsertItem(string commandId, string differentText, int index)
        {
            int position = this.InsertItem(commandId, index);
            if (position != -1)
            {
                iToolbarCommand iCommmand = this.Commands[position] as iToolbarCommand;

                if (iCommmand != null)
                {
                    iCommmand.Text = differentText;
                }
            }

            return position;
        }
        #endregion
        #region Separator
        /// <summary>
        /// Adds a toolbar separator into this manager
        /// </summary>
        /// <returns>The index where this was inserted into this manager</returns>
        public int AddSeparator()
        {
            // Separators are unnamed UICommands that are never registered with the manager, and
            // any number of them may be added.
            UICommand sep = new UICommand();
            sep.CommandType = CommandType.Separator;
            

            this.Commands.Add(sep);
            return this.Commands.IndexOf(sep);
        }

        /// <summary>
        /// Inserts a toolbar separator at a position in this manager
        /// </summary>
        /// <param name="index">The index where the separator should be inserted</param>
        /// <returns>The index where this was inserted into this manager</returns>
        public int InsertSeparator(int index)
        {
            UICommand sep = new UICommand();
            sep.CommandType = CommandType.Separator;
            this.Commands.Insert(index, sep);
            return this.Commands.IndexOf(sep);
        }
        #endregion

        #region Placeholder

        /// <summary>
        /// Adds a toolbar placeholder into this popup menu
        /// </summary>
        /// <returns>The index where this was inserted into this manager</returns>
        public int AddPlaceholder()
        {
            int insertPosition = this.Commands.Count;
            return this.InsertPlaceholder(insertPosition);
        }

        /// <summary>
        /// Inserts a toolbar placeholder into this menu
        /// </summary>
        /// <param name="index">The index where the placeholder should be inserted</param>
        /// <returns>The index where this was inserted into this manager</returns>
        public int InsertPlaceholder(int index)
        {
            // Placeholders share one Id, are disabled and hidden from the customize dialog, and
            // ClearDynamicItems removes them.
            ToolbarCommand toolCommand = new ToolbarCommand(ToolbarCommand.PlaceholderId);
			toolCommand.Enabled = false;
			toolCommand.ShowInCustomizeDialog = false;
			toolCommand.Text = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(ToolbarCommand.PlaceholderId);
            this.Commands.Insert(index, toolCommand);
            return this.Commands.IndexOf(toolCommand);
        }
        #endregion

        #region Contains

        /// <summary>
        /// Determines if this menu contains an IToolbarItem
        /// </summary>
        /// <param name="itemId">The ID of the toolbar item</param>
        /// <returns>True if the toolbar item exists, false otherwise</returns>
        public bool Contains(string itemId)
        {
            return this.Commands.Contains(itemId);
        }

        /// <summary>
        /// Determines if this menu contains an IToolbarItem
        /// </summary>
        /// <param name="commandItem">The item to determine if this is contained within this manager</param>
        /// <returns>True if the toolbar item exists, false otherwise</returns>
        public bool Contains(iToolbarCommand commandItem)
        {
            return this.Commands.Contains(commandItem.Id);
        }

        /// <summary>
        /// Determines if this class contains a particular command item at a given position
        /// </summary>
        /// <param name="itemId">The command item ID</param>
        /// <param name="position">The position at which the item should occur</param>
        /// <returns>True if the ID exists at the position, false otherwise</returns>
        public bool Contains(string itemId, int position)
        {
            // Contains is checked first, so the position test only runs for ids in this menu; a
            // negative position throws.
            if (this.Contains(itemId) && this.Commands.Count > position && this.Commands[position].Key == itemId)
                return true;

            return false;
        }
        #endregion

        #region Removing Items

        /// <summary>
        /// Removes a command item from this manager
        /// </summary>
        /// <param name="commandItem">The command item to remove</param>
        public void RemoveItem(iToolbarCommand commandItem)
        {
            if (this.Commands.Contains(commandItem.Id))
            {
                this.Commands.Remove(this.Commands[commandItem.Id]);
            }
        }

        /// <summary>
        /// Removes a command item from this manager
        /// </summary>
        /// <param name="index">The index of the command item to remove</param>
        public void RemoveItem(int index)
        {
            // Only the upper bound is checked; a negative index is passed on to RemoveAt.
            if (this.Commands.Count > index)
            {
                this.Commands.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes all child items in this menu
        /// </summary>
        public void Clear()
        {
            for (int index = this.Commands.Count - 1; index >= 0; index--)
            {
                UICommand command = this.Commands[index];
                // Menus that have children are collapsed before they are removed.
                if (command.Commands.Count > 0)
                    command.Collapse();
                
                this.Commands.Remove(command);
                // Disposes each command in the BaseCommand chain, but never the last one, which
                // has no base.
                UICommand baseCommand = command.BaseCommand;
                while (baseCommand != null)
                {
                    command.Dispose();
                    command = baseCommand;
                    baseCommand = command.BaseCommand;
                }

            }
        }
        #endregion

        /// <summary>
        /// Gets the object bound to the command id
        /// This function lets you get access to the object that is bound to 
        /// a popup or button.  For instance, if you want to get access to the
        /// IToolkitEditBox in you plugin, you can use this function to get it
        /// using the toolsetId you bound it to on the listener plugin.  Once you
        /// get the object, you can cast it to whatever type of object it is.
        /// </summary>
        /// <param name="commandId">The command id of the object you're looking for</param>
        /// <returns>The object bound to the command id, or null if not found</returns>
        public iToolbarCommand GetCommand(string commandId)
        {
            if (this.Commands.Contains(commandId))
                return this.Commands[commandId] as iToolbarCommand;

            return null;
        }

        #region IToolbarCommandItem Members

        /// <summary>
        /// Enumerates all commands available in this menu.
        /// </summary>
        /// <returns>An ICollection of all ToolbarCommands available</returns>
        public ReadOnlyCollection<Interface.IToolbarCommand> GetCommands()
        {
            UICommandCollection commands = this.Commands;
            List<iToolbarCommand> allCommands = new List<iToolbarCommand>(commands.Count);

            foreach (UICommand ic in commands)
            {
                iToolbarCommand cmd = ic as iToolbarCommand;
                if (cmd != null)
                {
                    allCommands.Add(cmd);
                }
                else
                {
                    iToolbarCommand baseCmd = null;
                    // Items that are not iToolbarCommand are reported as the deepest
                    // ToolbarCommand in their base chain; items with none are skipped.
                    ToolbarCommand tbc = ic.BaseCommand as ToolbarCommand;
                    while (tbc != null)
                    {
                        baseCmd = tbc;
                        tbc = tbc.BaseCommand as ToolbarCommand;
                    }
                    if (baseCmd != null)
                    {
                        allCommands.Add(baseCmd);
                    }
                }
            }

            return new ReadOnlyCollection<iToolbarCommand>(allCommands);
        }

        /// <summary>
        /// Gets the index of a command given its id
        /// </summary>
        /// <param name="commandId">The command id of the item to get index for</param>
        /// <returns>The index of the item, or -1 if the item was not found</returns>
        public int IndexOf(string commandId)
        {
            iToolbarCommand item = this.GetCommand(commandId);
            if (item != null)
            {
                return this.IndexOf(item);
            }
            
            return -1;
        }
        
        /// <summary>
        /// Gets the index of a command item
        /// </summary>
        /// <param name="commandItem">The command item to get index for</param>
        /// <returns>The index of the item, or -1 if the item was not found</returns>
        public int IndexOf(iToolbarCommand commandItem)
        {
            ToolbarCommand toolCommand = commandItem as ToolbarCommand;

            if (toolCommand != null)
            {
                return this.Commands.IndexOf(toolCommand);
            }

            return -1;
        }

        /// <summary>
        /// Finds the Nth separator
        /// </summary>
        /// <param name="n">Zero based</param>
        /// <returns>Index of command. -1 if not found</returns>
        public int FindSeparator(int n)
        {
            // j counts separators seen so far; with n = 1 the loop stops at the second separator.
            int j = 0;
            int match = -1;
            for (int i = 0; i < Count; i++)
            {
                UICommand cmd = Commands[i];

                if (cmd.CommandType == CommandType.Separator)
                {
                    j++;
                }

                if (j == n + 1)
                {
                    match = i;
                    break;
                }
            }
            return match;
        }

        /// <summary>
        /// Gets the index of the first toolbar placeholder in this menu
        /// </summary>
        /// <returns>Index of command. -1 if not found</returns>
        public int GetPlaceholder()
        {
            // Find the placeholder
            return this.IndexOf(ToolbarCommand.PlaceholderId);
        }
        /// <summary>
        /// Returns the total number of commands and popup menus in this manager
        /// </summary>
        public int Count
        {
            get { return this.Commands.Count; }
        }
        #endregion
        /// <summary>
        /// Goes over this menu to removes any popup menus which have no child 
        /// menu items, and any separators separating nothing,
        /// e.g. Test1, Sep, Sep, Test2 becomes Test1, Sep, Test2
        /// </summary>
        internal void RemoveEmptyPopupMenus()
        {
            // Remove 'empty' popups
            for (int i = this.Commands.Count - 1; i >= 0; i--)
            {
                // Child menus are pruned first, then removed if empty, so a menu that holds only
                // empty menus is also removed.
                ToolbarPopupMenu iMenu = this.Commands[i] as ToolbarPopupMenu;
                if (iMenu != null)
                {
                    iMenu.Collapse();
                    iMenu.RemoveEmptyPopupMenus();
                    if (iMenu.Commands.Count == 0)
                        this.Commands.Remove(iMenu);
                }
            }

            // Remove unnecessary separators (ex: [Sep][Sep], [Cut] -> [Cut])
            CommandType last = CommandType.Separator;
            for (int i = 0; i < this.Commands.Count; i++)
            {
                CommandType ctCurrent = this.Commands[i].CommandType;
                if (ctCurrent == CommandType.Separator)
                {
                    if (last == CommandType.Separator)
                    {
                        this.Commands.Remove(this.Commands[i]);
                        // Steps back after removing so the item that moved into slot i is checked.
                        i--;
                    }
                    else
                    {
                        last = CommandType.Separator;
                    }
                }
                else
                {
                    last = CommandType.Menu;
                }
            }
        }
    }
}
