// The program's own missing class CommandManager (no file held it), written from its callers: the
// registry of the logical commands. It creates the commands and popup menus of a command structure
// (read from a command XML by CommandDocument), finds them by id, binds their handlers, and tells
// listeners when commands load or change.
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Command
{
    public static class CommandManager
    {
        private static readonly CommandCollection s_commands = new CommandCollection();
        private static readonly CategoryCollection s_categories = new CategoryCollection();
        private static readonly Dictionary<string, PopupMenu> s_menus = new Dictionary<string, PopupMenu>();

        /// <summary>Every registered command, popup menus included.</summary>
        public static IEnumerable<IBaseCommand> Commands
        {
            get { return s_commands.Values.Concat(s_menus.Values.Cast<IBaseCommand>()); }
        }

        /// <summary>True once a command structure has been loaded.</summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>Raised after AddCommands has loaded a command structure.</summary>
        public static event EventHandler CommandsLoaded;

        /// <summary>Raised when a command's state or set-up changes.</summary>
        public static event CommandChangedEventHandler CommandChanged;

        /// <summary>The help context (the active dock window's help id) that popup menu help is shown in.</summary>
        public static string CurrentContext { get; set; }

        /// <summary>The popup menu currently shown, or null.</summary>
        public static IPopupMenu CurrentContextMenu { get; private set; }

        public static void SetCurrentContextMenu(IPopupMenu menu)
        {
            CurrentContextMenu = menu;
        }

        /// <summary>
        /// Creates the commands of every category and then the popup menus, whose entries refer to
        /// the commands by id, and raises CommandsLoaded.
        /// </summary>
        public static void AddCommands(ICommandStructureDefinition structure)
        {
            foreach (ICategoryDefinition category in structure.Categories)
            {
                foreach (IBaseCommandDefinition definition in category.Commands)
                {
                    AddCommand(category.Id, definition);
                }
            }

            foreach (IPopupMenuDefinition popup in structure.PopupMenus)
            {
                AddPopupMenu(popup);
            }

            // Entries are filled in once every popup exists, so a popup may hold one defined later.
            foreach (IPopupMenuDefinition popup in structure.PopupMenus)
            {
                FillPopupMenu(s_menus[popup.Id], popup);
            }

            IsInitialized = true;
            if (CommandsLoaded != null)
            {
                CommandsLoaded(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates the command a definition describes and registers it in a category; a command
        /// already registered under the id is returned as it is.
        /// </summary>
        public static IBaseCommand AddCommand(string categoryId, IBaseCommandDefinition definition)
        {
            IBaseCommand existing;
            if (s_commands.TryGetValue(definition.Id, out existing))
            {
                return existing;
            }

            BaseCommand command = CreateCommand(definition);
            if (command == null)
            {
                return null;
            }

            command.Category = categoryId;
            command.Group = definition.GroupId;
            command.HelpFile = definition.HelpFile;
            command.HelpID = definition.HelpID;
            command.Text = ResourceText(definition.Id);
            command.StatusBarInfo = ResourceText(definition.Id + "_info");

            s_commands[command.CommandId] = command;

            Category category;
            if (!s_categories.TryGetValue(categoryId ?? string.Empty, out category))
            {
                category = new Category(categoryId ?? string.Empty);
                category.Text = ResourceText(categoryId);
                s_categories[category.CategoryId] = category;
            }
            category.AddCommand(command);

            return command;
        }

        private static BaseCommand CreateCommand(IBaseCommandDefinition definition)
        {
            ToggleCommandDefinition toggleDef = definition as ToggleCommandDefinition;
            if (toggleDef != null)
            {
                ToggleCommand toggle = new ToggleCommand(definition.Id);
                toggle.Toggles = toggleDef.Toggles;
                toggle.Accelerator = toggleDef.Accelerator;
                toggle.Shortcut = NWShortcut.FromString(toggleDef.Shortcut);
                toggle.WindowTypes = toggleDef.WindowTypes;
                if (!string.IsNullOrEmpty(toggleDef.Icon))
                {
                    toggle.Icon = new Uri(toggleDef.Icon, UriKind.RelativeOrAbsolute);
                }
                return toggle;
            }

            if (definition is FloatCommandDefinition)
                return new FloatCommand(definition.Id);
            if (definition is IntCommandDefinition)
                return new IntCommand(definition.Id);
            if (definition is StringCommandDefinition)
                return new StringCommand(definition.Id);
            if (definition is ColorCommandDefinition)
                return new ColorCommand(definition.Id);
            if (definition is ComboCommandDefinition)
                return new ComboCommand(definition.Id);
            if (definition is TreeComboCommandDefinition)
                return new TreeComboCommand(definition.Id);

            return null;
        }

        /// <summary>Creates and registers the popup menu a definition describes, or returns the one registered under its id.</summary>
        public static PopupMenu AddPopupMenu(IPopupMenuDefinition definition)
        {
            PopupMenu menu;
            if (!s_menus.TryGetValue(definition.Id, out menu))
            {
                menu = new PopupMenu(ResourceText(definition.Id), definition.Id);
                menu.Icon = definition.Icon;
                menu.Accelerator = definition.Accelerator;
                s_menus[definition.Id] = menu;
            }
            return menu;
        }

        /// <summary>Adds a popup's entries: separators, sub menus and registered commands; unknown ids are left out.</summary>
        private static void FillPopupMenu(PopupMenu menu, IPopupMenuDefinition definition)
        {
            int separators = 0;
            foreach (ICommandRefDefinition entry in definition.Commands)
            {
                if (entry is SeparatorRef)
                {
                    menu.AddCommand(new Separator(definition.Id + "_Separator" + separators++));
                }
                else if (entry is PlaceholderRef)
                {
                    menu.AddCommand(new Placeholder(definition.Id + "_Placeholder"));
                }
                else
                {
                    IBaseCommand command = FindMenu(entry.Id) ?? FindCommand(entry.Id);
                    if (command != null)
                    {
                        menu.AddCommand(command);
                    }
                }
            }
        }

        /// <summary>The command registered under an id (popup menus included), or null.</summary>
        public static IBaseCommand FindCommand(string id)
        {
            IBaseCommand command;
            if (id != null && s_commands.TryGetValue(id, out command))
            {
                return command;
            }
            return FindMenu(id);
        }

        /// <summary>The popup menu registered under an id, or null.</summary>
        public static IPopupMenu FindMenu(string id)
        {
            PopupMenu menu;
            if (id != null && s_menus.TryGetValue(id, out menu))
            {
                return menu;
            }
            return null;
        }

        /// <summary>Removes a command from the registry and its category.</summary>
        public static void RemoveCommand(string id)
        {
            IBaseCommand command;
            if (id == null || !s_commands.TryGetValue(id, out command))
            {
                return;
            }
            s_commands.Remove(id);
            BaseCommand baseCommand = command as BaseCommand;
            Category category;
            if (baseCommand != null && baseCommand.Category != null && s_categories.TryGetValue(baseCommand.Category, out category))
            {
                category.RemoveCommand(id);
            }
        }

        /// <summary>Binds an execute handler to a command; false when no command has the id.</summary>
        public static bool AddCommandHandler(string id, Delegate executeHandler)
        {
            BaseCommand command = FindCommand(id) as BaseCommand;
            if (command == null)
            {
                return false;
            }
            command.ExecuteHandler = executeHandler;
            return true;
        }

        /// <summary>Binds the execute and can-execute handlers of a command; false when no command has the id.</summary>
        public static bool AddCommandHandlers(string id, Delegate executeHandler, Delegate canExecuteHandler)
        {
            BaseCommand command = FindCommand(id) as BaseCommand;
            if (command == null)
            {
                return false;
            }
            command.ExecuteHandler = executeHandler;
            command.CanExecuteHandler = canExecuteHandler;
            return true;
        }

        /// <summary>
        /// Runs a command by id as the user interface would, if it can run now; false when it
        /// cannot be found or run.
        /// </summary>
        public static bool OnExecuteCommand(string id)
        {
            IToggleCommand toggle = FindCommand(id) as IToggleCommand;
            bool on;
            int configId;
            if (toggle == null || !toggle.CanExecute(null, out on, out configId))
            {
                return false;
            }
            toggle.Execute(null, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.UserInterface);
            return true;
        }

        /// <summary>Tells CommandChanged listeners that a command changed.</summary>
        public static void InvokeCommandChanged(string id)
        {
            IBaseCommand command = FindCommand(id);
            if (command != null && CommandChanged != null)
            {
                CommandChanged(command);
            }
        }

        /// <summary>Tells CommandChanged listeners that every command of a group changed.</summary>
        public static void InvokeCommandGroupChanged(string group)
        {
            foreach (BaseCommand command in Commands.OfType<BaseCommand>().Where(c => c.Group == group).ToList())
            {
                if (CommandChanged != null)
                {
                    CommandChanged(command);
                }
            }
        }

        /// <summary>
        /// The text without its accelerator mark: "&amp;Open" gives "Open", "Save (&amp;S)" gives
        /// "Save", and "&amp;&amp;" stays a literal ampersand.
        /// </summary>
        public static string RemoveAccelerator(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            int open = text.LastIndexOf("(&", StringComparison.Ordinal);
            if (open >= 0 && text.EndsWith(")", StringComparison.Ordinal) && text.Length - open == 4)
            {
                text = text.Substring(0, open).TrimEnd();
            }

            System.Text.StringBuilder result = new System.Text.StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '&')
                {
                    if (i + 1 < text.Length && text[i + 1] == '&')
                    {
                        result.Append('&');
                        i++;
                    }
                    continue;
                }
                result.Append(text[i]);
            }
            return result.ToString();
        }

        private static string ResourceText(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return id;
            }
            string text = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(id);
            return text;
        }
    }
}
