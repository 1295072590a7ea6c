using System;
using System.Windows.Forms;
using Cursor = System.Windows.Forms.Cursor;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Janus.Windows.UI.CommandBars;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  /// <summary>
  /// A container for commands in XAML toolbars.
  /// </summary>
  /// <seealso cref="Autodesk.Pelvotor.Gui.Interface.ICommandContainer" />
  public abstract class LegacyCommandContainer : UICommandBar, ICommandContainer
  {
    /// <summary>
    /// Message value sent to a window when it is clicked while inactive; the MA_ values below are
    /// the replies WndProc can give.
    /// </summary>
    protected const int WM_MOUSEACTIVATE = 0x0021;
    protected const int MA_ACTIVATE = 1;
    protected const int MA_ACTIVATEANDEAT = 2;
    protected const int MA_NOACTIVATE = 3;
    protected const int MA_NOACTIVATEANDEAT = 4;

    #region Static members

    /// <summary>
    /// Shared by every container: it holds whichever bar has a popup open, and only one can have
    /// one at a time.
    /// </summary>
    protected static LegacyCommandContainer f_activeBar;

    #endregion

    private bool helpMode;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LegacyCommandContainer"/> class.
    /// </summary>
    /// <param name="uniqueName">Unique command name.</param>
    public LegacyCommandContainer(string uniqueName)
      : base(uniqueName)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Active command bar.
    /// </summary>
    public static LegacyCommandContainer ActiveCommandBar
    {
      get
      {
        return f_activeBar;
      }

      protected set
      {
        f_activeBar = value;
      }
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Raises the <see cref="UICommandBar.CommandPopup"/> event.
    /// </summary>
    /// <param name="e">A <see cref="Janus.Windows.UI.CommandBars.CommandEventArgs"/> that contains the event data.</param>
    protected override void OnCommandPopup(CommandEventArgs e)
    {
      // Set before the base call so event handlers raised by the base already see this bar as
      // active.
      ActiveCommandBar = this;

      base.OnCommandPopup(e);
    }

    /// <summary>
    /// Raises the <see cref="UICommandBar.CommandCloseUp"/> event.
    /// </summary>
    /// <param name="e">A <see cref="Janus.Windows.UI.CommandBars.CommandEventArgs"/> that contains the event data.</param>
    protected override void OnCommandCloseUp(CommandEventArgs e)
    {
      // Cleared before the base call, so close-up handlers no longer see this bar as active.
      ActiveCommandBar = null;
      base.OnCommandCloseUp(e);
    }

    #endregion

    #region ICommandContainer Members

    /// <summary>
    /// Returns the command bar's id.
    /// </summary>
    /// <value></value>
    /// <returns>The command bar's id.</returns>
    public string Id
    {
      get
      {
        return Key;
      }
    }

    /// <summary>
    /// Adds a command to the end of the container.
    /// </summary>
    /// <param name="commandItem">The command to add.</param>
    /// <returns>The index of the added command, or -1 if the command could not be added.</returns>
    public int AddItem(IToolbarCommand commandItem)
    {
      // Inserting at Count appends, because the insert path goes through Commands.Insert.
      int index = Commands.Count;
      return InsertItem(commandItem, index);
    }

    /// <summary>
    /// Adds a command to this container, with a different display text.
    /// </summary>
    /// <param name="commandItem">The command to add.</param>
    /// <param name="differentText">The different text to be displayed for the command.</param>
    /// <returns>The index of the added command, or -1 if the command could not be added.</returns>
    public int AddItem(IToolbarCommand commandItem, string differentText)
    {
      int index = AddItem(commandItem);
      if (index != -1)
      {
        // The text is applied to the copy that was inserted into this container, not to the master
        // command passed in.
        IToolbarCommand item = Commands[index] as IToolbarCommand;
        if (item != null)
        {
          item.Text = differentText;
        }
      }
      return index;
    }

    /// <summary>
    /// Adds the command with the specified ID.
    /// </summary>
    /// <param name="commandId">The command ID.</param>
    /// <returns>The index of the added command, or -1 if the command could not be added.</returns>
    public int AddItem(string commandId)
    {
      int index = Commands.Count;
      return InsertItem(commandId, index);
    }

    /// <summary>
    /// Adds a command with the specified ID to this container, with a different display text.
    /// </summary>
    /// <param name="commandId">The command ID.</param>
    /// <param name="differentText">The different text to be displayed.</param>
    /// <returns>The index of the added command, or -1 if the command could not be added.</returns>
    public int AddItem(string commandId, string differentText)
    {
      int index = AddItem(commandId);
      if (index != -1)
      {
        IToolbarCommand item = Commands[index] as IToolbarCommand;
        if (item != null)
        {
          item.Text = differentText;
        }
      }
      return index;
    }

    /// <summary>
    /// Inserts a command in the container.
    /// </summary>
    /// <param name="commandItem">The command to add.</param>
    /// <param name="index">The index in the container at which to insert the command.</param>
    /// <returns>The index of the inserted command, or -1 if the command could not be inserted.</returns>
    public int InsertItem(IToolbarCommand commandItem, int index)
    {
      // Only the concrete ToolbarCommand carries a Key; any other IToolbarCommand implementation
      // yields -1.
      ToolbarCommand item = commandItem as ToolbarCommand;
      if (item != null)
      {
        return InsertItem(item.Key, index);
      }
      return -1;
    }

    /// <summary>
    /// Inserts a command into this container, with a different display text.
    /// </summary>
    /// <param name="commandItem">The command to insert.</param>
    /// <param name="differentText">The different text to be displayed.</param>
    /// <param name="index">The index in the container at which to insert the command.</param>
    /// <returns>The index of the inserted command, or -1 if the command could not be inserted.</returns>
    public int InsertItem(IToolbarCommand commandItem, string differentText, int index)
    {
      int i = InsertItem(commandItem, index);
      if (i != -1)
      {
        IToolbarCommand item = Commands[i] as IToolbarCommand;
        if (item != null)
        {
          item.Text = differentText;
        }
      }
      return i;
    }

    /// <summary>
    /// Inserts a command with the specified ID.
    /// </summary>
    /// <param name="commandId">The command ID.</param>
    /// <param name="index">The index in the container at which to insert the command.</param>
    /// <returns>The index of the inserted command, or -1 if the command could not be inserted.</returns>
    public int InsertItem(string commandId, int index)
    {
      // A command must already be registered with the command manager; unknown IDs yield -1 and
      // leave the container unchanged.
      if (CommandManager.Commands.Contains(commandId))
      {
        // Each container gets its own copy built from the master command, so the same command can
        // appear on several bars.
        ToolbarCommand command = new ToolbarCommand((ToolbarCommand)CommandManager.Commands[commandId]);
        Commands.Insert(index, command);
        // Returns the index the collection actually assigned, which can differ from the index that
        // was requested.
        return Commands.IndexOf(command);
      }
      return -1;
    }

    /// <summary>
    /// Inserts a command with the specified ID, with a different display text.
    /// </summary>
    /// <param name="commandId">The command ID.</param>
    /// <param name="differentText">The different text to be displayed.</param>
    /// <param name="index">The index in the container at which to insert the command.</param>
    /// <returns>The index of the inserted command, or -1 if the command could not be inserted.</returns>
    public int InsertItem(string commandId, string differentText, int index)
    {
      int i = InsertItem(commandId, index);
      if (i != -1)
      {
        IToolbarCommand item = Commands[i] as IToolbarCommand;
        if (item != null)
        {
          item.Text = differentText;
        }
      }
      return i;
    }

    /// <summary>
    /// Adds a popup menu to the end of the container's commands.
    /// </summary>
    /// <param name="uniqueName">The unique name of the popup menu.</param>
    /// <returns>The IToolbarCommand object of the command that was added, or null if the command could not be added.</returns>
    public IMenu AddPopupMenu(string uniqueName)
    {
      int index = Commands.Count;
      return InsertPopupMenu(uniqueName, index);
    }

    /// <summary>
    /// Adds a popup menu to the end of the container's commands, with a different display text.
    /// </summary>
    /// <param name="uniqueName">The shortcut key of the command.</param>
    /// <param name="differentText">The different text to be displayed.</param>
    /// <returns>The IToolbarCommand object of the command that was added, or null if the command could not be added.</returns>
    public IMenu AddPopupMenu(string uniqueName, string differentText)
    {
      int index = Commands.Count;
      return InsertPopupMenu(uniqueName, index, differentText);
    }

    /// <summary>
    /// Adds a popup menu to the end of the container's commands.
    /// </summary>
    /// <param name="menuItem">The popup menu to add.</param>
    /// <returns>The IToolbarCommand object of the popup menu that was added, or null if the command could not be added.</returns>
    public IMenu AddPopupMenu(IMenu menuItem)
    {
      int index = Commands.Count;
      return InsertPopupMenu(menuItem, index);
    }

    /// <summary>
    /// Inserts a popup menu at the specified index.
    /// </summary>
    /// <param name="uniqueName">The unique name of the popup menu.</param>
    /// <param name="index">The index in the container at which to insert the popup menu.</param>
    /// <returns>The IToolbarCommand object of the popup menu that was inserted, or null if the command could not be inserted.</returns>
    public IMenu InsertPopupMenu(string uniqueName, int index)
    {
      ToolbarPopupMenu newPopup = null;

      if (CommandManager.Commands.Contains(uniqueName))
      {
        // An existing popup of this name is copied from the master so it keeps the items it
        // already has; otherwise a new empty popup is created.
        newPopup = new ToolbarPopupMenu((ToolbarPopupMenu)CommandManager.Commands[uniqueName]);
      }
      else
      {
        newPopup = new ToolbarPopupMenu(uniqueName);
      }

      return InsertPopupMenu(newPopup, index);
    }

    /// <summary>
    /// Inserts a popup menu at the specified index, with a different display text.
    /// </summary>
    /// <param name="uniqueName">The unique name of the popup menu.</param>
    /// <param name="index">The index in the container at which to insert the popup menu.</param>
    /// <param name="differentText">The different text to be displayed.</param>
    /// <returns>The IToolbarCommand object of the popup menu that was inserted, or null if the command could not be inserted.</returns>
    public IMenu InsertPopupMenu(string uniqueName, int index, string differentText)
    {
      InsertPopupMenu(uniqueName, index);
      // This looks the popup up by its name in the local collection, so the name must be a key of
      // the inserted copy; if it is not, the cast or the lookup fails.
      ToolbarPopupMenu impl = (ToolbarPopupMenu)Commands[uniqueName];
      impl.Text = differentText;

      return impl;
    }

    /// <summary>
    /// Inserts a popup menu at the specified index.
    /// </summary>
    /// <param name="menuItem">The popup menu to insert.</param>
    /// <param name="index">The index in the container at which to insert the popup menu.</param>
    /// <returns>The IToolbarCommand object of the popup menu that was inserted, or null if the command could not be inserted.</returns>
    public IMenu InsertPopupMenu(IMenu menuItem, int index)
    {
      ToolbarPopupMenu item = menuItem as ToolbarPopupMenu;
      if (item != null)
      {
        // Add the menu to the master commands if it doesn't exist or if it is different from the one in the master commands.
        if (!CommandManager.Commands.Contains(item.Key))
        {
          // A popup that is new is registered as the master, and a copy is inserted, so the master
          // is never inserted into a bar directly.
          CommandManager.Commands.Add(item);
          item = new ToolbarPopupMenu(item);
        }
        else
        {
          // If the instance passed in is the master itself, a copy is inserted instead. A
          // different instance with the same key is inserted as it is.
          if (object.ReferenceEquals(CommandManager.Commands[item.Key], item))
          {
            item = new ToolbarPopupMenu(item);
          }
        }

        Commands.Insert(index, item);
        return item;
      }
      return null;
    }

    /// <summary>
    /// Adds a separator to the end of the list of commands.
    /// </summary>
    /// <returns>The index at which the separator was added, or -1 if the separator could not be added.</returns>
    public int AddSeparator()
    {
      // A plain UICommand with no key; separators are found by CommandType, never by ID.
      UICommand separator = new UICommand();
      separator.CommandType = CommandType.Separator;

      Commands.Add(separator);
      return Commands.IndexOf(separator);
    }

    /// <summary>
    /// Inserts a separator in the list of commands.
    /// </summary>
    /// <param name="index">The index at which to insert the separator.</param>
    /// <returns>The index at which the separator was inserted, or -1 if the separator could not be inserted.</returns>
    public int InsertSeparator(int index)
    {
      UICommand separator = new UICommand();
      separator.CommandType = CommandType.Separator;

      Commands.Insert(index, separator);
      return Commands.IndexOf(separator);
    }

    /// <summary>
    /// Adds a placeholder to the end of the list of commands.
    /// This this attribute can be used by the new plugin api to replace the
    /// existing commandbars and toolbars using the plugin manifest file.
    /// Can be accessed only trough XAML files with <defaultEntry index=""/>.
    /// </summary>
    /// <returns>The index at which the placeholder item was added, 
    /// or -1 if the placeholder item could not be added.</returns>
    public int AddPlaceholder()
    {
      int index = Commands.Count;
      return InsertPlaceholder(index);
    }

    /// <summary>
    /// Inserts a placeholder in the list of commands.
    /// This this attribute can be used by the new plugin api to replace the
    /// existing commandbars and toolbars using the plugin manifest file.
    /// Can be accessed only trough XAML files with <defaultEntry index=""/>.
    /// </summary>
    /// <param name="index">The index at which to insert the placeholder.</param>
    /// <returns>The index at which the placeholder was inserted, 
    /// or -1 if the placeholder item could not be inserted.</returns>
    public int InsertPlaceholder(int index)
    {
      // Placeholders all share PlaceholderId, so GetPlaceholder and IndexOf find only the first
      // one.
      ToolbarCommand placeholder = new ToolbarCommand(ToolbarCommand.PlaceholderId);
      // Disabled and hidden from the customize dialog, so it only marks a position for plugin
      // items.
      placeholder.Enabled = false;
      placeholder.ShowInCustomizeDialog = false;
      placeholder.Text = (Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(ToolbarCommand.PlaceholderId));

      Commands.Insert(index, placeholder);
      return Commands.IndexOf(placeholder);
    }

    /// <summary>
    /// Adds a dynamic item to the container.
    /// </summary>
    /// <param name="commandId">Command ID.</param>
    /// <returns>The IToolbarCommand object for the newly added command, or a null object if the command could not be added.</returns>
    public IToolbarCommand AddDynamicItem(string commandId)
    {
      int index = Commands.Count;
      return InsertDynamicItem(commandId, false, index);
    }

    /// <summary>
    /// Adds a dynamic item to the container.
    /// </summary>
    /// <param name="commandId">Command ID.</param>
    /// <param name="isMenu">Determines whether item is a menu.</param>
    /// <returns>The IToolbarCommand object for the newly added command, or a null object if the command could not be added.</returns>
    public IToolbarCommand AddDynamicItem(string commandId, bool isMenu)
    {
      int index = Commands.Count;
      return InsertDynamicItem(commandId, isMenu, index);
    }

    /// <summary>
    /// Inserts a dynamic item.
    /// </summary>
    /// <param name="commandId">Command ID.</param>
    /// <param name="index">Index.</param>
    /// <returns>The IToolbarCommand object for the newly inserted command, or a null object if the command could not be inserted. A dynamic item does not have a callback for its click, the plugin will need to set callbacks in its code, and it should restore itself after use. This allows for a way of modifying a static command (like a command bar) and restoring it after use or after re-construction.</returns>
    public IToolbarCommand InsertDynamicItem(string commandId, int index)
    {
      return InsertDynamicItem(commandId, false, index);
    }

    /// <summary>
    /// Inserts a dynamic item.
    /// </summary>
    /// <param name="commandId">Command ID.</param>
    /// <param name="isMenu">Determines whether item is a menu.</param>
    /// <param name="index">Index.</param>
    /// <returns>The IToolbarCommand object for the newly inserted command, or a null object if the command could not be inserted. A dynamic item does not have a callback for its click, the plugin will need to set callbacks in its code, and it should restore itself after use. This allows for a way of modifying a static command (like a command bar) and restoring it after use or after re-construction.</returns>
    public IToolbarCommand InsertDynamicItem(string commandId, bool isMenu, int index)
    {
      // Any earlier master with this ID is dropped first, so the new dynamic item becomes the only
      // registered command of that name.
      if (CommandManager.Commands.Contains(commandId))
      {
        CommandManager.Commands.Remove(CommandManager.Commands[commandId]);
      }

      ToolbarCommand command = null;
      //Create and insert the new dynamic item
      if (isMenu)
      {
        ToolbarPopupMenu newMenuCommand = new ToolbarPopupMenu(commandId);
        ToolbarManager.InitializePopup(newMenuCommand);
        InsertPopupMenu(newMenuCommand, index);
        command = newMenuCommand;
      }
      else
      {
        command = new ToolbarCommand(commandId);
        ToolbarManager.InitializeCommand(command, null);
        // If the insert fails, the command is still returned and flagged as dynamic, even though
        // it is not in this container.
        InsertItem(command, index);

      }

      // These flags are set on the master instance. ClearDynamicItems walks down to the base
      // command to read them.
      command.IsDynamic = true;
      command.ShowInCustomizeDialog = false;

      return command;
    }

    /// <summary>
    /// Clears the dynamic items.
    /// </summary>
    public void ClearDynamicItems()
    {
      // Goes backwards so removing an item does not shift the indexes still to be visited.
      for (int index = this.Commands.Count - 1; index >= 0; index--)
      {
        UICommand command = this.Commands[index];

        // Get the base command
        while (command.BaseCommand != null)
          command = command.BaseCommand;

        ToolbarCommand castedCommand = command as ToolbarCommand;

        if (castedCommand != null)
        {
          // If the command is a popup, clear all the dynamic items 
          // of the children 
          if (castedCommand.Commands.Count > 0)
          {
            ToolbarPopupMenu castedMenu = castedCommand as ToolbarPopupMenu;
            if (castedMenu != null)
              castedMenu.ClearDynamicItems();
          }

          // If the command is dynamic, remove it from the containers
          if (castedCommand.IsDynamic)
          {
            Commands.Remove(Commands[index]);

            // Remove the command from the command manager, so we don't 
            // have two commands with the same name.
            this.CommandManager.Commands.Remove(castedCommand);
          }
          else if (castedCommand.Id == ToolbarCommand.PlaceholderId)
          {
            Commands.Remove(Commands[index]);
          }
        }
      }
    }

    /// <summary>
    /// Determines whether this container has a command with the specified ID.
    /// </summary>
    /// <param name="itemId">The ID of the command.</param>
    /// <returns>True if the container contains the command with the specified ID; otherwise false.</returns>
    public bool Contains(string itemId)
    {
      return Commands.Contains(itemId);
    }

    /// <summary>
    /// Determines whether this container has the specified command.
    /// </summary>
    /// <param name="commandItem">The command to test.</param>
    /// <returns>True if the container contains the command; otherwise, false.</returns>
    public bool Contains(IToolbarCommand commandItem)
    {
      // Matches by ID only; commandItem must not be null.
      return Commands.Contains(commandItem.Id);
    }

    /// <summary>
    /// Determines whether the container has a command with the specified ID in the specified position.
    /// </summary>
    /// <param name="itemId">The ID of the command.</param>
    /// <param name="position">The position of the specified command.</param>
    /// <returns>True if the container contains the command; otherwise false.</returns>
    public bool Contains(string itemId, int position)
    {
      // A negative position passes the Count check and the indexer is then given that negative
      // value.
      if (Contains(itemId) && Commands.Count > position && Commands[position].Key == itemId)
        return true;
      return false;
    }

    /// <summary>
    /// Removes the specified command from the container.
    /// </summary>
    /// <param name="commandItem">The command to remove.</param>
    public void RemoveItem(IToolbarCommand commandItem)
    {
      if (Commands.Contains(commandItem.Id))
      {
        // Only the first item with that ID is removed.
        Commands.Remove(Commands[commandItem.Id]);
      }
    }

    /// <summary>
    /// Removes the command from the container with the specified index.
    /// </summary>
    /// <param name="index">The index of the command to remove.</param>
    public void RemoveItem(int index)
    {
      // Negative indexes are not rejected here.
      if (Commands.Count > index)
      {
        Commands.RemoveAt(index);
      }
    }

    /// <summary>
    /// Removes the specified popup menu from the container.
    /// </summary>
    /// <param name="menuItem">The popup menu to remove.</param>
    public void RemovePopupMenu(IMenu menuItem)
    {
      ToolbarPopupMenu item = menuItem as ToolbarPopupMenu;
      if (item != null)
      {
        if (Commands.Contains(item.Id))
        {
          Commands.Remove(item);
        }
      }
    }

    /// <summary>
    /// Removes all the commands in this container.
    /// </summary>
    public void Clear()
    {
      // Go backwards, so the indexes of commands that we want to remove are not altered.
      for (int i = this.Commands.Count - 1; i >= 0; i--)
      {
        // Hide all this command's children:
        UICommand command = Commands[i];
        // Collapsed first so no dropdown of a removed command stays open.
        if (command.Commands.Count > 0)
          command.Collapse();

        // Remove this command:
        Commands.Remove(command);

        // Remove the dynamic commands and all their base commands.
        UICommand baseCommand = command.BaseCommand;
        // The command that was removed is disposed, then each command in its BaseCommand chain
        // except the last one. The lowest base command, the master, is never disposed. An item
        // with no base is removed but not disposed.
        while (baseCommand != null)
        {
          command.Dispose();
          command = baseCommand;

          baseCommand = command.BaseCommand;
        }
      }
    }

    /// <summary>
    /// Determines whether the container has a command at a given point.
    /// </summary>
    /// <param name="p">The point to test.</param>
    /// <returns>The IToolbarCommand object of the command at that point, or null if there is no command at that point.</returns>
    public IToolbarCommand CommandAt(System.Drawing.Point p)
    {
      System.Drawing.Point pt = PointToClient(p);
      return this.GetCommandAt(pt) as IToolbarCommand;
    }

    /// <summary>
    /// Gets the command with the specified ID.
    /// </summary>
    /// <param name="commandId">The ID of the command to retrieve.</param>
    /// <returns>The IToolbarCommand object of the retrieved command, or null if the command could not be retrieved.</returns>
    public IToolbarCommand GetCommand(string commandId)
    {
      if (Commands.Contains(commandId))
      {
        return Commands[commandId] as IToolbarCommand;
      }
      return null;
    }

    /// <summary>
    /// Retrieves a read-only collection of the commands in this container.
    /// </summary>
    /// <returns>The read-only collection of commands in this container.</returns>
    public System.Collections.ObjectModel.ReadOnlyCollection<IToolbarCommand> GetCommands()
    {
      UICommandCollection commands = this.Commands;
      System.Collections.Generic.List<IToolbarCommand> toolbarCommands = new System.Collections.Generic.List<IToolbarCommand>();

      foreach (UICommand uiCommand in commands)
      {
        // First try to see if the command is a IToolbarCommand:
        IToolbarCommand command = uiCommand as IToolbarCommand;
        if (command != null)
        {
          toolbarCommands.Add(command);
        }
        else  // if not, go down to the lowest base command
        {
          IToolbarCommand lowBaseCommand = null;
          // Copies that are not themselves IToolbarCommand are reported as their lowest
          // ToolbarCommand base. Items with no such base, such as separators, are left out.
          ToolbarCommand baseCommand = uiCommand.BaseCommand as ToolbarCommand;
          while (baseCommand != null)
          {
            lowBaseCommand = baseCommand;
            baseCommand = baseCommand.BaseCommand as ToolbarCommand;
          }
          if (lowBaseCommand != null)
          {
            toolbarCommands.Add(lowBaseCommand);
          }
        }
      }
      return new System.Collections.ObjectModel.ReadOnlyCollection<IToolbarCommand>(toolbarCommands);
    }

    /// <summary>
    /// Gets the index of the command with the specified ID.
    /// </summary>
    /// <param name="commandId">The ID of the command whose index to retrieve.</param>
    /// <returns>The index of the specified command, or -1 if there is no command with that ID.</returns>
    public int IndexOf(string commandId)
    {
      IToolbarCommand command = this.GetCommand(commandId);

      if (command != null)
      {
        return this.IndexOf(command);
      }
      return -1;
    }

    /// <summary>
    /// Gets the index of the command with the specified ID.
    /// </summary>
    /// <param name="commandItem">The command whose index to retrieve.</param>
    /// <returns>The index of the specified command, or -1 if the command does not exist.</returns>
    public int IndexOf(IToolbarCommand commandItem)
    {
      ToolbarCommand item = commandItem as ToolbarCommand;
      if (item != null)
      {
        // A copy held in this container is a separate instance, so a master passed in from
        // elsewhere returns -1.
        return Commands.IndexOf(item);
      }
      return -1;
    }

    /// <summary>
    /// Finds the Nth separator.
    /// </summary>
    /// <param name="n">The index of the desired separator.</param>
    /// <returns>The index of the Nth separator, or -1 if the Nth separator could not be found.</returns>
    public int FindSeparator(int n)
    {
      int separatorCount = 0;
      int index = -1;
      // Counts include the current item, so n is zero-based. For n = 1 the index of the second
      // separator is returned.
      for (int i = 0; i < this.Count; i++)
      {
        UICommand command = this.Commands[i];
        if (command.CommandType == CommandType.Separator)
        {
          separatorCount++;
        }

        if (separatorCount == (n + 1))
        {
          index = i;
          break;
        }

      }
      return index;
    }

    /// <summary>
    /// Gets the placeholder index. This this attribute can be used by the new plugin api
    /// to replace the existing commandbars and toolbars using the plugin manifest file.
    /// Can be accessed only trough XAML files.
    /// </summary>
    /// <returns>Returns the index at which the placeholder is (index [0,...n-1]), 
    /// or -1 if the placeholder item does not exist.</returns>
    public int GetPlaceholder()
    {
      return IndexOf(ToolbarCommand.PlaceholderId);
    }

    /// <summary>
    /// Returns the number of children in the container.
    /// </summary>
    /// <value>The number of chlidren in the container. (Read only.)</value>
    public int Count
    {
      get
      {
        return Commands.Count;
      }
    }

    /// <summary>
    /// Responds to a request from the Help Service for help regading the selected command.
    /// </summary>
    /// <returns>true if help was requested.</returns>
    public virtual bool RequestHelp()
    {
      UICommand command = this.FocusedCommand;
      if (command == null)
        return false;

      // Help is shown for the master command, not the local copy.
      while (command.BaseCommand != null)
        command = command.BaseCommand;

      ToolbarCommand c = command as ToolbarCommand;
      if (c != null)
      {
        // A command that has children gets no help shown, but the call still returns true so the
        // request counts as handled.
        if (c.Commands.Count == 0)
        {
          c.ShowHelp();
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Gets or sets whether help mode should be enabled for this container.
    /// </summary>
    public bool HelpMode
    {
      get
      {
        return this.helpMode;
      }
      set
      {
        this.helpMode = value;

        // Commands that are not ToolbarCommand only get the cursor changed, since they have no
        // HelpMode of their own.
        Cursor cursor = Cursors.Default;
        if (value)
          cursor = Cursors.Help;
        this.Cursor = cursor;

        foreach (UICommand c in this.Commands)
        {
          ToolbarCommand command = c as ToolbarCommand;

          if (command != null)
            command.HelpMode = value;
          else
            c.Cursor = cursor;
        }
      }
    }

    /// <summary>
    /// Scans one pixel at a time along the middle line of the bar to find where the command starts
    /// and ends, then returns the midpoint in client coordinates. For example, a command covering y
    /// 5 to 24 on a bar 30 pixels high gives y = (5 + 25) / 2 = 15. The result is Point.Empty when
    /// the command is not found or reaches the far edge.
    /// </summary>
    internal System.Drawing.Point FindCommandPos(IToolbarCommand cmd)
    {
      ToolbarCommand command = cmd as ToolbarCommand;
      int x, y;

      // Horizontal bars are scanned down the vertical centre line; the other orientations are
      // scanned along the horizontal centre line.
      if ((DockStyle == BarsDockStyle.Bottom) ||
          (DockStyle == BarsDockStyle.Top))
      {
        x = Width / 2;
        // top edge of toolbar
        y = 0;
        for (; y < Height; )
        {
          ToolbarCommand tb = GetCommandAt(new System.Drawing.Point(x, ++y)) as ToolbarCommand;
          if (tb == command)
            break;
        }
        int top = y; // this is in cooridnates of the current command
        for (; y < Height; )
        {
          ToolbarCommand tb = GetCommandAt(new System.Drawing.Point(x, ++y)) as ToolbarCommand;
          if (tb != command)
            return new System.Drawing.Point(x, (top + y) / 2); // center of this command
        }
      }
      else
      {
        // the other orientations for toolbars
        y = Height / 2;
        x = 0;
        for (; x < Width; )
        {
          ToolbarCommand tb = GetCommandAt(new System.Drawing.Point(++x, y)) as ToolbarCommand;
          if (tb == command)
            break;
        }
        int left = x; // this is in cooridnates of the current command
        for (; x < Width; )
        {
          ToolbarCommand tb = GetCommandAt(new System.Drawing.Point(++x, y)) as ToolbarCommand;
          if (tb != command)
            return new System.Drawing.Point((left + x) / 2, y);  // center of this command
        }
      }

      return System.Drawing.Point.Empty;
    }

    /// <summary>
    /// Overrides Control.WndProc. Mouse activation is refused when the message does not come
    /// from the active form; all other messages are passed to the base method.
    /// </summary>
    /// <param name="m">A Windows Message Object</param>
    protected override void WndProc(ref Message m)
    {
      if (m.Msg == WM_MOUSEACTIVATE)
      {
        // Do not activate the toolbar if the active window is not the main Pelvotor window
        if (Form.ActiveForm != null)
        {
          // WParam holds the top-level window that is being activated. Clicks that come from any
          // other top-level window leave this bar inactive.
          if (m.WParam != Form.ActiveForm.Handle)
          {
            m.Result = new IntPtr(MA_NOACTIVATE);
          }
          else
          {
            m.Result = new IntPtr(MA_ACTIVATE);
          }
        }
        else
        {
          m.Result = new IntPtr(MA_ACTIVATE);
        }
      }
      else
      {
        // WM_MOUSEACTIVATE is answered here and never passed to the base class.
        base.WndProc(ref m);
      }
    }

    #endregion

    #region Internal

    /// <summary>
    /// Removes empty popup menus.
    /// </summary>
    internal void RemoveEmptyPopupMenus()
    {
      // Remove empty popup menus.
      // Go backwards, so the indexes of commands that we want to remove are not altered.
      for (int i = Commands.Count - 1; i >= 0; i--)
      {
        ToolbarPopupMenu command = Commands[i] as ToolbarPopupMenu;
        if (command != null)
        {
          // Call RemovePopupMenus() on this command's child.
          command.Collapse();
          command.RemoveEmptyPopupMenus();

          // If this command has no children, remove it.
          if (command.Commands.Count == 0)
          {
            Commands.Remove(command);
          }
        }
      }

      // Fix if a control was removed and we've now 2 separators in a row
      // Remove separators if there are two of them next to each other.
      CommandType currentCommand = CommandType.Separator;
      for (int i = 0; i < Commands.Count; i++)
      {
        CommandType c = Commands[i].CommandType;
        if (c == CommandType.Separator)
        {
          if (currentCommand == CommandType.Separator)
          {
            Commands.Remove(Commands[i]);
            // Steps back so the item that moved into slot i is checked as well.
            i--;
          }
          else
          {
            currentCommand = CommandType.Separator;
          }
        }
        else
        {
          currentCommand = CommandType.Command;
        }
      }
    }

    #endregion

    #region Protected members

    internal ToolbarManager ToolbarManager
    {
      get;
      set;
    }

    bool ICommandContainer.Enabled
    {
      get { return this.Enabled; }
      set { this.Enabled = value; }
    }

    bool ICommandContainer.Visible
    {
      get { return this.Visible; }
      set { this.Visible = value; }
    }
    #endregion
  }
}
