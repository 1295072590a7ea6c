#region Using directives

using System;
using System.Drawing;
using System.Collections.ObjectModel;

using Janus.Windows.UI.CommandBars;
using PelvoTor.Gui.Interface;
#endregion

#region PelvoTor.Gui.ToolkitWrappers namespace

namespace PelvoTor.Gui.ToolkitWrappers
{
  /// <summary>
  /// This class implements the PelvoTor IMenu interface
  /// for the toolkit being wrapped (Janus in this case).
  /// </summary>
  public class NWPopupMenu : NWCommand, IMenu, ICommandContainer
  {
    /// <summary>
    /// Created on first use by the ContextMenu property and then reused for every Show.
    /// </summary>
    UIContextMenu cxt = null;

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="uniqueName">Unique identifier for this menu</param>
    public NWPopupMenu(string uniqueName)
      : base(uniqueName)
    {
      // A menu is just a base command 
      CommandType = CommandType.BaseCommand;
      // The menu's name follows its unique key, so the name and the key stay identical.
      Name = Key;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="itemText">Text to appear on the menu</param>
    /// <param name="uniqueName">Unique identifier for this menu</param>
    public NWPopupMenu(string itemText, string uniqueName)
      : base(uniqueName)
    {
      this.Text = itemText;

      // A menu is just a base command 
      CommandType = CommandType.BaseCommand;

      Name = Key;
    }

    /// <summary>
    /// Copy Constructor
    /// </summary>
    /// <param name="basePopup">Instance of base popup menu to construct from</param>
    public NWPopupMenu(NWPopupMenu basePopup)
      : base(basePopup)
    {
    }
    #endregion

    #region IMenu Members

    /// <summary>
    /// Add popup menu to the end of this menu
    /// </summary>
    /// <param name="uniqueName">Unique name of popup menu</param>
    /// <returns>New popup menu</returns>
    public IMenu AddPopupMenu(string uniqueName)
    {
      // Add as next item
      int index = Commands.Count;
      return InsertPopupMenu(uniqueName, index);
    }

    /// <summary>
    /// Add popup menu to the end of this menu with different text shown
    /// </summary>
    /// <param name="uniqueName">Unique name of popup menu</param>
    /// <param name="differentText">Text to appear on this menu</param>
    /// <returns>New popup menu</returns>
    public IMenu AddPopupMenu(string uniqueName, string differentText)
    {
      // Add as next item
      int index = Commands.Count;
      return InsertPopupMenu(uniqueName, index, differentText);
    }

    /// <summary>
    /// Add a popup menu instance to the end of this menu
    /// </summary>
    /// <param name="menuItem">Popup menu to add</param>
    /// <returns>New popup menu</returns>
    public IMenu AddPopupMenu(IMenu menuItem)
    {
      // Add as next item
      int index = Commands.Count;
      return InsertPopupMenu(menuItem, index);
    }

    /// <summary>
    /// Insert popup menu item in this menu at index
    /// </summary>
    /// <param name="uniqueName">Unique name of popup menu</param>
    /// <param name="index">Position to insert menu</param>
    /// <returns>New popup menu added</returns>
    public IMenu InsertPopupMenu(string uniqueName, int index)
    {
      // Registry hits are copied rather than reused, so this menu holds its own instance that
      // points back at the registered one.
      NWPopupMenu pMenu = null;

      // See if Popup Menu is already in the menu registry
      if (CommandManager.Commands.Contains(uniqueName))
      {
        // Create a copy of the popup already in the registry
        pMenu = new NWPopupMenu((NWPopupMenu)(CommandManager.Commands[uniqueName]));
      }
      else
      {
        // Create a new popup
        pMenu = new NWPopupMenu(uniqueName);
      }

      return InsertPopupMenu(pMenu, index);
    }

    /// <summary>
    /// Insert popup menu item in this menu at index with different text displayed
    /// </summary>
    /// <param name="uniqueName">Unique name of popup menu</param>
    /// <param name="index">Position to insert menu</param>
    /// <param name="differentText">Text to appear in the menu</param>
    /// <returns>New popup menu added</returns>
    public IMenu InsertPopupMenu(string uniqueName, int index, string differentText)
    {
      // The returned menu is ignored and the item is looked up again by its name, so the menu must
      // end up in this menu's Commands under uniqueName.
      InsertPopupMenu(uniqueName, index);
      NWPopupMenu pMenu = (NWPopupMenu)(Commands[uniqueName]);

      pMenu.Text = differentText;

      return pMenu;
    }

    /// <summary>
    /// Insert IMenu instance at the specified point in this menu.
    /// </summary>
    /// <param name="menuItem">Popup menu to add</param>
    /// <param name="index">Position to insert menu</param>
    /// <returns>New popup menu</returns>
    public IMenu InsertPopupMenu(IMenu menuItem, int index)
    {
      // Anything that is not an NWPopupMenu is rejected and null is returned.
      NWPopupMenu pMenu = menuItem as NWPopupMenu;
      if (pMenu != null)
      {
        // If not in registry yet, add it ...
        if (!CommandManager.Commands.Contains(pMenu.Key))
        {
          // The first instance seen with a key becomes the registered one, and the menu gets a
          // copy that points back at it.
          CommandManager.Commands.Add(pMenu);
          // ... and then create a copy of the menu 
          pMenu = new NWPopupMenu(pMenu);
        }
        else if (ReferenceEquals(CommandManager.Commands[pMenu.Key], pMenu))
        {
          // The registered instance itself is never put into a menu; a copy is inserted in its
          // place.
          pMenu = new NWPopupMenu(pMenu);
        }

        // A menu already registered under its key but not the registered instance is inserted
        // unchanged.
        Commands.Insert(index, pMenu);
        return pMenu;
      }
      return null;
    }

    /// <summary>
    /// Add a dynamic item to the end of this menu
    /// </summary>
    /// <param name="commandId">Unique name (id) for the dynamic item to add</param>
    /// <returns>ICommand instance</returns>
    public ICommand AddDynamicItem(string commandId)
    {
      // Add as next item
      int index = Commands.Count;
      return InsertDynamicItem(commandId, index);
    }

    /// <summary>
    /// Insert dynamic item in this menu after specified command and index.
    /// </summary>
    /// <param name="commandId">Unique name (id) for the dynamic item to insert</param>
    /// <param name="index">Position to insert dynamic item</param>
    /// <returns>ICommand instance</returns>
    public ICommand InsertDynamicItem(string commandId, int index)
    {
      // A dynamic item replaces any registered command with the same id, so the last call wins.
      if (CommandManager.Commands.Contains(commandId))
      {
        CommandManager.Commands.Remove(CommandManager.Commands[commandId]);
      }

      NWCommand cmd = new NWCommand(commandId);
      cmd.IsDynamic = true;
      CommandManager.Commands.Add(cmd);
      // InsertItem inserts a copy of the registered command, so the item placed in the menu is not
      // the instance returned here.
      InsertItem(cmd, index);

      return cmd;
    }

    /// <summary>
    /// Removes the specified popup menu from this menu
    /// </summary>
    /// <param name="menuItem">Popup menu to remove</param>
    public void RemovePopupMenu(IMenu menuItem)
    {
      NWPopupMenu pMenu = menuItem as NWPopupMenu;
      if (pMenu != null)
      {
        // The check is by id, but the removal is by instance, so a copy with the same id is not
        // removed by this call.
        if (Commands.Contains(pMenu.Id))
        {
          Commands.Remove(pMenu);
        }
      }
    }

    /// <summary>
    /// Removes all dynamic items within this menu.
    /// </summary>
    public void ClearDynamicItems()
    {
      // The loop runs backwards so that removing an entry does not shift the entries still to be
      // visited.
      for (int i = Commands.Count - 1;i >= 0;i--)
      {
        UICommand cmd = Commands[i];
        // Follows the BaseCommand chain to its root, because the flags are kept on the registered
        // command.
        for (;cmd.BaseCommand != null;cmd = cmd.BaseCommand)
        {
        }
        NWCommand nwCmd = cmd as NWCommand;
        if (nwCmd != null)
        {
          if (nwCmd.Commands.Count > 0)
          {
            NWPopupMenu nwMenu = nwCmd as NWPopupMenu;
            if (nwMenu != null)
            {
              nwMenu.ClearDynamicItems();
            }
          }
          if (nwCmd.IsDynamic)
          {
            // Removes the menu entry by its index and also removes the root from the registry.
            Commands.Remove(Commands[i]);
            CommandManager.Commands.Remove(nwCmd);
          }
          else if (nwCmd.Id == NWCommand.PlaceholderId)
          {
            // Placeholders are removed from the menu but never were in the registry.
            Commands.Remove(Commands[i]);
          }
        }
      }
    }

    /// <summary>
    /// Show this popup at the specified position
    /// </summary>
    /// <param name="pos">Position to popup menu</param>
    public void Show(Point pos)
    {
      // Handlers run before the items are copied, so changes made in OnBeforePopup show in this
      // popup.
      OnBeforePopup(this, new CommandEventArgs(this));
      // The Janus context menu is rebuilt from Commands on every Show, so it never keeps stale
      // items.
      ContextMenu.Commands.Clear();

      for (int i = 0;i < Commands.Count;i++)
      {
        ContextMenu.Commands.Add(Commands[i]);
      }
      ContextMenu.Show(pos);
    }

    /// <summary>
    /// Get the Janus UIContextMenu created from this popup
    /// </summary>
    protected UIContextMenu ContextMenu
    {
      get
      {
        if (cxt == null)
        {
          cxt = new UIContextMenu(CommandManager, Key);
        }
        return cxt;
      }
    }

    #endregion

    #region ICommandContainer Members

    /// <summary>
    /// Add command to the end of this menu
    /// </summary>
    /// <param name="commandItem">Command Item to add</param>
    /// <returns>Index where the command is added</returns>
    public int AddItem(ICommand commandItem)
    {
      // Add as next item
      int index = Commands.Count;
      return InsertItem(commandItem, index);
    }

    /// <summary>
    /// Add a command item to the end of this menu with different text displayed
    /// </summary>
    /// <param name="commandItem">Command Item to add</param>
    /// <param name="differentText">Text to be displayed on the new item</param>
    /// <returns>Index where the command is added</returns>
    public int AddItem(ICommand commandItem, string differentText)
    {
      // Add as next item
      int index = AddItem(commandItem);
      if (index != -1)
      {
        // The returned index is not -1 here, so Commands[index] is the copy just inserted, and
        // only its text changes.
        ICommand item = Commands[index] as ICommand;
        if (item != null)
        {
          item.Text = differentText;
        }
      }
      return index;
    }

    /// <summary>
    /// Add a command item to the end of this menu
    /// </summary>
    /// <param name="commandId">Unique name(id) for command to add</param>
    /// <returns>Index where the command is added</returns>
    public int AddItem(string commandId)
    {
      // Add as next item
      int index = Commands.Count;
      return InsertItem(commandId, index);
    }

    /// <summary>
    /// Add command to the end of this menu with different text displayed.
    /// </summary>
    /// <param name="commandId">Unique name(id) for command to add</param>
    /// <param name="differentText">Text to be displayed on the new item</param>
    /// <returns>Index where the command is added</returns>
    public int AddItem(string commandId, string differentText)
    {
      int index = AddItem(commandId);
      if (index != -1)
      {
        ICommand item = Commands[index] as ICommand;
        if (item != null)
        {
          item.Text = differentText;
        }
      }
      return index;
    }

    /// <summary>
    /// Insert command in this menu at specified index.
    /// </summary>
    /// <param name="commandItem">Command Item to add</param>
    /// <param name="index">Position to insert the command</param>
    /// <returns>Index of the inserted command item</returns>
    /// See also
    /// <see cref="InsertSeparator"/>,
    /// <see cref="InsertPopupMenu(string, int)"/>,
    /// <see cref="InsertDynamicItem"/>
    public int InsertItem(ICommand commandItem, int index)
    {
      NWCommand cmd = commandItem as NWCommand;
      if (cmd != null)
      {
        // Only the key is used, so the registered command is copied, not commandItem. An
        // unregistered key gives -1.
        return InsertItem(cmd.Key, index);
      }
      return -1;
    }

    /// <summary>
    /// Insert command in this menu at specified index, with a different text on the menu
    /// </summary>
    /// <param name="commandItem">Command Item to add</param>
    /// <param name="differentText">Text to be displayed on the menu item</param>
    /// <param name="index">Position to insert the command</param>
    /// <returns>Index of the inserted command item</returns>
    public int InsertItem(ICommand commandItem, string differentText, int index)
    {
      int newIndex = InsertItem(commandItem, index);
      if (newIndex != -1)
      {
        ICommand item = Commands[newIndex] as ICommand;
        if (item != null)
        {
          item.Text = differentText;
        }
      }
      return newIndex;
    }

    /// <summary>
    /// Insert command in this menu at specified index.
    /// </summary>
    /// <param name="commandId">Unique name(id) for command to insert</param>
    /// <param name="index">Position to insert the command</param>
    /// <returns>Index of the inserted command item</returns>
    public int InsertItem(string commandId, int index)
    {
      if (CommandManager.Commands.Contains(commandId))
      {
        // Each insert adds a new copy, so the same command can appear in several menus.
        NWCommand addedCommand = new NWCommand((NWCommand)CommandManager.Commands[commandId]);
        Commands.Insert(index, addedCommand);
        return Commands.IndexOf(addedCommand);
      }
      return -1;
    }

    /// <summary>
    /// Insert command in this menu at specified index, with a different text on the menu
    /// </summary>
    /// <param name="commandId">Unique name(id) for command to insert</param>
    /// <param name="differentText">Text to be displayed on the menu item</param>
    /// <param name="index">Position to insert the command</param>
    /// <returns>Index of the inserted command item</returns>
    public int InsertItem(string commandId, string differentText, int index)
    {
      int newIndex = InsertItem(commandId, index);
      if (newIndex != -1)
      {
        ICommand item = Commands[newIndex] as ICommand;
        if (item != null)
        {
          item.Text = differentText;
        }
      }
      return newIndex;
    }

    /// <summary>
    /// Add a separator to the end of this menu
    /// </summary>
    /// <returns>Index of newly added separator item</returns>
    public int AddSeparator()
    {
      UICommand separator = new UICommand();
      separator.CommandType = CommandType.Separator;
      Commands.Add(separator);
      return Commands.IndexOf(separator);
    }

    /// <summary>
    /// Insert a separator item at the specified index
    /// </summary>
    /// <param name="index">Position of the toolbar to insert the separator</param>
    /// <returns>Index of newly added separator item</returns>
    public int InsertSeparator(int index)
    {
      UICommand separator = new UICommand();
      separator.CommandType = CommandType.Separator;
      Commands.Insert(index, separator);
      return Commands.IndexOf(separator);
    }

    /// <summary>
    /// Add a placeholder to the end of this menu
    /// </summary>
    /// <returns>Index of newly added placeholder item</returns>
    public int AddPlaceholder()
    {
      // Add to end
      int index = Commands.Count;
      return InsertPlaceholder(index);
    }

    /// <summary>
    /// Insert a placeholder item at the specified index
    /// </summary>
    /// <param name="index">Position to insert the placeholder</param>
    /// <returns>Index of newly added placeholder item</returns>
    public int InsertPlaceholder(int index)
    {
      // Each placeholder is a new unregistered command with the shared PlaceholderId, and
      // GetPlaceholder finds it by that id.
      NWCommand placeholder = new NWCommand(NWCommand.PlaceholderId);

      placeholder.Enabled = false;
      placeholder.ShowInCustomizeDialog = false;
      // Look up a translated text for the placeholder
      string txt = NWString.TryGetResString(NWCommand.PlaceholderId);

      if (!string.IsNullOrEmpty(txt))
      {
        placeholder.Text = txt;
      }
      else
      {
        // Fallback text used when no translated string is found.
        placeholder.Text = "< >";
      }

      Commands.Insert(index, placeholder);

      return Commands.IndexOf(placeholder);
    }

    /// <summary>
    /// Tests for the existence of the command.
    /// </summary>
    /// <param name="itemId">Unique name(id) for the command</param>
    /// <returns>true if it exists, otherwise false</returns>
    public bool Contains(string itemId)
    {
      return Commands.Contains(itemId);
    }

    /// <summary>
    /// Tests for the existence of the command.
    /// </summary>
    /// <param name="commandItem">CommandItem to find</param>
    /// <returns>true if it exists, otherwise false</returns>
    public bool Contains(ICommand commandItem)
    {
      return Commands.Contains(commandItem.Id);
    }

    /// <summary>
    /// Tests for the existence of the command at the specified position
    /// </summary>
    /// <param name="itemId">Unique name(id) for the command</param>
    /// <param name="position">position in the menu</param>
    /// <returns>true if it exists, otherwise false</returns>
    public bool Contains(string itemId, int position)
    {
      // The count check keeps Commands[position] inside the range; a negative position is not
      // checked.
      if (Contains(itemId) && Commands.Count > position && Commands[position].Key == itemId)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Removes a command from this menu
    /// </summary>
    /// <param name="commandItem">CommandItem to remove</param>
    public void RemoveItem(ICommand commandItem)
    {
      if (Commands.Contains(commandItem.Id))
      {
        Commands.Remove(Commands[commandItem.Id]);
      }
    }

    /// <summary>
    /// Removes a command from this menu as specified by index
    /// </summary>
    /// <param name="index">Index of command item to remove</param>
    public void RemoveItem(int index)
    {
      if (Commands.Count > index)
      {
        Commands.RemoveAt(index);
      }
    }

    /// <summary>
    /// Removes all commands from this menu
    /// </summary>
    public void Clear()
    {
      for (int i = Commands.Count - 1;i >= 0;i--)
      {
        UICommand command = Commands[i];
        if (command.Commands.Count > 0)
        {
          // Collapse is called before removal on entries that hold child commands.
          command.Collapse();
        }
        Commands.Remove(command);
        // Disposes each copy along the BaseCommand chain but leaves the root alive, since the root
        // is the registered command.
        UICommand baseCmd = command.BaseCommand;
        while (baseCmd != null)
        {
          command.Dispose();
          command = baseCmd;
          baseCmd = command.BaseCommand;
        }
      }
    }
    /// <summary>
    /// Return the command at the top left point p given in the coordinate space of the view.
    /// </summary>
    /// <param name="p">Point to test</param>
    /// <returns>The ICommand or null</returns>
    public ICommand CommandAt(Point p)
    {
      // Always returns null.
      return null;
    }

    /// <summary>
    /// Return the command with the identifier specified, or null if not present
    /// </summary>
    /// <param name="commandId">Command id to test</param>
    /// <returns>The ICommand or null</returns>
    public ICommand GetCommand(string commandId)
    {
      if (Commands.Contains(commandId))
      {
        return Commands[commandId] as ICommand;
      }
      return null;
    }

    /// <summary>
    /// Public readonly ReadOnlyCollection of ICommands
    /// </summary>
    /// <returns></returns>
    public ReadOnlyCollection<ICommand> GetCommands()
    {
      UICommandCollection commands = Commands;
      System.Collections.Generic.List<ICommand> copy = new System.Collections.Generic.List<ICommand>();
      foreach (UICommand cmd in commands)
      {
        ICommand ic = cmd as ICommand;
        if (ic != null)
        {
          copy.Add(ic);
        }
        else
        {
          ICommand baseCmd = null;
          // Items that are not ICommand resolve to the deepest NWCommand in their BaseCommand
          // chain; items with none are left out.
          for (NWCommand cmdCheck = cmd.BaseCommand as NWCommand; cmdCheck != null; cmdCheck = cmdCheck.BaseCommand as NWCommand)
          {
            baseCmd = cmdCheck;
          }
          if (baseCmd != null)
          {
            copy.Add(baseCmd);
          }
        }
      }

      return new ReadOnlyCollection<ICommand>(copy);
    }

    /// <summary>
    /// Return the index of the command with the identifier specified in this menu
    /// </summary>
    /// <param name="commandId">Command id to test</param>
    /// <returns>The index of the ICommand, or -1 if not within the menu</returns>
    public int IndexOf(string commandId)
    {
      ICommand commandToFind = GetCommand(commandId);
      if (commandToFind != null)
      {
        return IndexOf(commandToFind);
      }
      return -1;
    }

    /// <summary>
    /// Return the index of the command within this menu
    /// </summary>
    /// <param name="commandItem">Command id to test</param>
    /// <returns>The index of the ICommand, or -1 if not within the menu</returns>
    public int IndexOf(ICommand commandItem)
    {
      NWCommand cmd = commandItem as NWCommand;
      if (cmd != null)
      {
        return Commands.IndexOf(cmd);
      }
      return -1;
    }

    /// <summary>
    /// Find the location of the nth seperator in this menu
    /// </summary>
    /// <param name="n">The index of the separator in this menu</param>
    public int FindSeparator(int n)
    {
      int currentSeperator = 0;
      int index = -1;
      // For example, with n = 1 and items [A, sep, B, sep], the second separator is found at index
      // 3. If there are too few separators, the result is -1.
      for (int i = 0;i < this.Count;i++)
      {
        UICommand cmd = Commands[i];
        if (cmd.CommandType == CommandType.Separator)
        {
          currentSeperator++;
        }
        if (currentSeperator == (n + 1))
        {
          index = i;
          break;
        }
      }
      return index;
    }

    /// <summary>
    /// Return the index of a placeholder in this menu.
    /// </summary>
    /// <returns>The index of the placeholder, or -1 if not within the menu</returns>
    public int GetPlaceholder()
    {
      return IndexOf(NWCommand.PlaceholderId);
    }
    /// <summary>
    /// Count of the commands within the menu.
    /// </summary>
    public int Count
    {
      get
      {
        return Commands.Count;
      }
    }


    #endregion

    #region Public Members

    #region internal methods

    /// <summary>
    /// Recursively Remove any popup menus that are empty from this menu.
    /// </summary>
    internal void RemoveEmptyPopupMenus()
    {
      // Submenus are emptied from the bottom up, so a menu whose only content was empty submenus
      // is removed as well.
      for (int index = Commands.Count - 1;index >= 0;index--)
      {
        NWPopupMenu menu = Commands[index] as NWPopupMenu;
        if (menu != null)
        {
          menu.Collapse();
          menu.RemoveEmptyPopupMenus();
          if (menu.Commands.Count == 0)
          {
            Commands.Remove(menu);
          }
        }
      }

      // Also remove unwanted separators
      CommandType lastType = CommandType.Separator;
      for (int index = 0;index < Commands.Count;index++)
      {
        CommandType currType = Commands[index].CommandType;
        if (currType == CommandType.Separator)
        {
          if (lastType == CommandType.Separator)
          {
            Commands.Remove(Commands[index]);
            // Steps back so the entry that moved into this index is checked next.
            index--;
          }
          else
          {
            lastType = CommandType.Separator;
          }
        }
        else
        {
          // ToolBarItem only stands for anything that is not a separator.
          lastType = CommandType.ToolBarItem;
        }
      }
    }
    #endregion

    #endregion
  }
}
#endregion
