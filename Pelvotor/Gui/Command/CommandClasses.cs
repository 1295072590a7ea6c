using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Color = System.Drawing.Color;

namespace  Autodesk.Pelvotor.Gui.Command
{
	/// <summary>
	/// For pop-up menus
	/// </summary>
	public class Separator : BaseCommand
	{
		/// <inheritdoc/>
		public Separator(string id) : base (id)
		{
		}

		/// <inheritdoc/>
		protected override bool DoCmd(EventArgs e)
		{
			// A separator never runs anything; returning false reports that nothing was handled.
			return false;
		}

		/// <inheritdoc/>
		protected override bool DoUpdate()
		{
			return false;
		}

		/// <inheritdoc/>
		public override Delegate ExecuteHandler { get { return null; } set { } }
		/// <inheritdoc/>
		public override Delegate CanExecuteHandler { get { return null; } set { } }
	}

	/// <summary>
	/// For pop-up menus
	/// </summary>
	public class Placeholder : BaseCommand
	{
		/// <inheritdoc/>
		public Placeholder(string id) : base (id)
		{
			// The display text comes from localised resources.
			Text = Application.Resources.GetStringSafe("GenericGUI_Placeholder");
		}

		/// <inheritdoc/>
		protected override bool DoCmd(EventArgs e)
		{
			// A placeholder never runs anything.
			return false;
		}

		/// <inheritdoc/>
		protected override bool DoUpdate()
		{
			return false;
		}
		/// <inheritdoc/>
		public override Delegate ExecuteHandler { get { return null; } set { } }
		/// <inheritdoc/>
		public override Delegate CanExecuteHandler { get { return null; } set { } }
	}

	/// <summary>
	/// Represents a color selector command
	/// </summary>
	public class ColorCommand : BaseCommand, IColorCommand
	{
		/// <summary/>
		internal ColorCommand(string id) : base(id)
		{
		}

		/// <inheritdoc/>
		public Color Value
		{
			get
			{
				return m_value;
			}
			set
			{
				if (m_value != value)
					m_value = value;
			}
		}

		/// <inheritdoc/>
		public void Execute(object parameter, Color value, LcUCIPExecutionContext context)
		{
			// Picking the colour that is already set raises no command.
			if (value == Value)
				return;

			ExecuteCommand(new ColorCommandEventArgs(value), context);
		}

		/// <inheritdoc/>
		public bool CanExecute(object parameter, out Color value, out int configId)
		{
			var result = CanExecuteCommand();
			value = Value;
			configId = ConfigId;
			return result;
		}

		/// <inheritdoc/>
		public override Delegate ExecuteHandler 
		{ 
			get 
			{ 
				return m_execute_handler; 
			} 
			set 
			{ 
				// The "as" cast stores null for a delegate of any other type, and DoCmd then
				// returns false as if no handler were set.
				m_execute_handler = value as ColorCommandExecuteHandler; 
			} 
		}

		/// <inheritdoc/>
		public override Delegate CanExecuteHandler 
		{ 
			get 
			{ 
				return m_can_execute_handler; 
			} 
			set 
			{ 
				m_can_execute_handler = value as ColorCommandCanExecuteHandler; 
			} 
		}

		/// <inheritdoc/>
		protected override bool DoCmd(EventArgs e)
		{
			if (m_execute_handler != null)
			{
				// The cast throws InvalidCastException unless the arguments come from Execute,
				// which always builds ColorCommandEventArgs.
				m_execute_handler(this, (ColorCommandEventArgs)e);
				return true;
			}
			return false;
		}

		/// <inheritdoc/>
		protected override bool DoUpdate()
		{
			if (m_can_execute_handler != null)
			{
				m_can_execute_handler(this);
				return true;
			}
			return false;
		}

		private ColorCommandExecuteHandler m_execute_handler = null;
		private ColorCommandCanExecuteHandler m_can_execute_handler = null;
		private Color m_value;
	}

	/// <summary>
	/// Arguments for executing or querying a ColorCommand
	/// </summary>
	public class ColorCommandEventArgs : EventArgs
	{
		/// <inheritdoc/>
		public ColorCommandEventArgs()
		{
		}

		/// <inheritdoc/>
		public ColorCommandEventArgs(Color val)
		{
			NewValue = val;
		}

		/// <summary>
		/// The color value used to execute the command, or assigned to the command when querying it
		/// </summary>
		public Color NewValue { get; set; }
	}

	/// <summary>
	/// Command represents a User interface combo box element
	/// </summary>
	public class ComboCommand : BaseCommand, IComboCommand
	{
		/// <summary/>
		internal ComboCommand(string id) : base(id)
		{
		}

		/// <inheritdoc/>
		public int CurrentItem
		{
			get
			{
				return m_current;
			}
			set
			{
				// Out-of-range values are ignored silently, and the field starts at -1, so -1
				// means nothing has been selected yet.
				if (value >= 0 && value < m_items.Count)
					m_current = value;
			}
		}

		/// <inheritdoc/>
		public void Execute(object parameter, int index, LcUCIPExecutionContext context)
		{
			// Choosing the item that is already current raises no command.
			if (index == CurrentItem)
				return;

			ExecuteCommand(new ComboCommandEventArgs(index), context);
		}

		/// <inheritdoc/>
		public bool CanExecute(object parameter, out int index, out int configId)
		{
			var result = CanExecuteCommand();
			index = CurrentItem;
			// configId lets the caller decide whether to reload the item list and icons.
			configId = ConfigId;
			return result;
		}

		/// <inheritdoc/>
		public IList<string> GetValidValues()
		{
			// A read-only wrapper over the live list rather than a copy, so later AddItem or
			// RemoveItem calls show through it.
			return new ReadOnlyCollection<string>(m_items);
		}

		/// <inheritdoc/>
		public bool HasIcons
		{
			get
			{
				return m_has_icons;
			}
			set
			{
				if (m_has_icons != value)
				{
					m_has_icons = value;
					// Changing HasIcons changes what the UI shows, so the config id is bumped the
					// same way as for item changes.
					IncConfigId();
					if (!m_has_icons)
					{
						m_icons.Clear();
					}
				}
			}
		}

		/// <inheritdoc/>
		public IList<string> GetIcons()
		{
			return new ReadOnlyCollection<string>(m_icons);
		}

		/// <inheritdoc/>
		public bool EditItem(int idx, string new_name)
		{
			if (idx < m_items.Count && idx >= 0)
			{
				m_items[idx] = new_name;
				IncConfigId();
				return true;
			}
			return false;
		}

		/// <inheritdoc/>
		public override Delegate ExecuteHandler 
		{ 
			get 
			{ 
				return m_execute_handler; 
			} 
			set 
			{ 
				// A delegate of the wrong type is stored as null, so the command then does
				// nothing.
				m_execute_handler = value as ComboCommandExecuteHandler; 
			} 
		}

		/// <inheritdoc/>
		public override Delegate CanExecuteHandler 
		{ 
			get 
			{ 
				return m_can_execute_handler; 
			} 
			set 
			{ 
				m_can_execute_handler = value as ComboCommandCanExecuteHandler; 
			} 
		}

		/// <summary>
		/// Adds a new selection value to the list
		/// </summary>
		/// <param name="newItem">A string representing the new value for the selection list</param>
		public void AddItem(string newItem)
		{
			AddItem(newItem, string.Empty);
		}

		/// <summary>
		/// Adds a new selection value to the list
		/// </summary>
		/// <param name="newItem">A string representing the new value for the selection list</param>
		/// <param name="iconPath">A string representing the path to the icon image for the corresponding combo item</param>
		public void AddItem(string newItem, string iconPath)
		{
			// The item is always added. The icon is added only when HasIcons is true, so the two
			// lists keep the same length only if HasIcons was set before any item was added.
			m_items.Add(newItem);
			if (HasIcons)
			{
				m_icons.Add(iconPath);
			}
			// Each change to the list bumps the config id that CanExecute reports, so callers can
			// tell the items changed.
			IncConfigId();
		}

		public void RemoveItem(int index)
		{
			// RemoveAt throws ArgumentOutOfRangeException for a bad index. The icon at the same
			// index is removed only while icons are kept.
			m_items.RemoveAt(index);
			if (HasIcons)
			{
				m_icons.RemoveAt(index);
			}
			IncConfigId();
		}

		public void Clear()
		{
			m_items.Clear();
			m_current = -1;
			m_icons.Clear();
			IncConfigId();
		}

		/// <inheritdoc/>
		protected override bool DoCmd(EventArgs e)
		{
			if (m_execute_handler != null)
			{
				// The cast throws unless e is a ComboCommandEventArgs, which Execute always
				// supplies.
				m_execute_handler(this, (ComboCommandEventArgs)e);
				return true;
			}
			return false;
		}

		/// <inheritdoc/>
		protected override bool DoUpdate()
		{
			if (m_can_execute_handler != null)
			{
				m_can_execute_handler(this);
				return true;
			}
			return false;
		}

		private bool m_has_icons; // Icons are either all set, or none are set (still an array, might not be any string)
		private ComboCommandExecuteHandler m_execute_handler = null;
		private ComboCommandCanExecuteHandler m_can_execute_handler = null;
		private int m_current = -1;
		private List<string> m_items = new List<string>();
		private List<string> m_icons = new List<string>();
	}

	/// <summary>
	/// Arguments for executing or querying a ComboCommand
	/// </summary>
	public class ComboCommandEventArgs : EventArgs
	{
		/// <inheritdoc/>
		public ComboCommandEventArgs()
		{
		}

		/// <inheritdoc/>
		public ComboCommandEventArgs(int new_val)
		{
			NewValue = new_val;
		}

		/// <summary>
		/// The item index used to execute the command, or assigned to the command when querying it
		/// </summary>
		public int NewValue { get; set; }
	}

	/// <summary>
	/// Represents the general structure of a document ribbon
	/// </summary>
	public class CommandStructureDefinition : ICommandStructureDefinition
	{
		/// <summary>
		/// Gets an enumerable for command categories defined by 'category' elements
		/// </summary>
		public IEnumerable<ICategoryDefinition> Categories
		{
			get
			{
				return m_categories.Values;
			}
		}
		
		/// <summary>
		/// Gets an enumerable for unattached pop-up menus defined by 'popup_menu' elements
		/// </summary>
		public IEnumerable<IPopupMenuDefinition> PopupMenus
		{
			get
			{
				return m_popup_menus.Values;
			}
		}

		/// <summary>
		/// Adds a category definition
		/// </summary>
		/// <param name="category"></param>
		public void AddCategory(ICategoryDefinition category)
		{
			// A category with an id already present replaces the earlier one, so the last one
			// added wins. The default comparer makes ids case-sensitive, unlike CommandRefList
			// lookups.
			m_categories[category.Id] = category;
		}

		/// <summary>
		/// Adds a pop-up menu definition
		/// </summary>
		/// <param name="popup"></param>
		public void AddPopup(IPopupMenuDefinition popup)
		{
			// A pop-up with the same id replaces the earlier one.
			m_popup_menus[popup.Id] = popup;
		}

		public ICategoryDefinition GetCategory(string categoryId)
		{
			// Returns null for an unknown id. A null id throws ArgumentNullException.
			if (m_categories.ContainsKey(categoryId))
				return m_categories[categoryId];

			return null;
		}

		public IPopupMenuDefinition GetPopup(string Id)
		{
			if (m_popup_menus.ContainsKey(Id))
				return m_popup_menus[Id];
			
			return null;
		}

		Dictionary<string, ICategoryDefinition> m_categories = new Dictionary<string, ICategoryDefinition>();
		Dictionary<string, IPopupMenuDefinition> m_popup_menus = new Dictionary<string, IPopupMenuDefinition>();
	}

	/// <summary>
	/// This definition is used internally, and is not part of the public API
	/// </summary>
	public class CategoryDefinition : ICategoryDefinition
	{
		#region ICommandStructureElement Members

		/// <inheritdoc/>
		public CategoryDefinition(string id)
		{
			Id = id;
		}

		/// <inheritdoc/>
		public string Id { get; private set; }

		#endregion

		private Dictionary<string, IBaseCommandDefinition> m_commands
			= new Dictionary<string, IBaseCommandDefinition>();

		/// <inheritdoc/>
		public IEnumerable<IBaseCommandDefinition> Commands
		{
			get
			{
				return m_commands.Values;
			}
		}

		/// <inheritdoc/>
		public void AddCommand(IBaseCommandDefinition command)
		{
			// A command with the same id replaces the earlier one in this category. Dictionary
			// order is not guaranteed, so Commands must not be relied on for display order.
			m_commands[command.Id] = command;
		}
	}

	/// <summary>
	/// Represents the definition of a command and it ids defined in the structure
	/// </summary>
	public abstract class BaseCommandDefinition : IBaseCommandDefinition
	{
		/// <inheritdoc/>
		public BaseCommandDefinition(string id)
		{
			Id = id;
		}

		/// <inheritdoc/>
		public string Id { get; private set; }

		/// <inheritdoc/>
		public string CategoryId { get; set; }

		/// <inheritdoc/>
		public string HelpFile { get; set; }
	
		/// <inheritdoc/>
		public string HelpID { get; set; }

		/// <inheritdoc/>
		public string GroupId { get; set; }
	}

	/// <summary>
	/// Represents the definition of an execute command and its ids defined in the structure
	/// </summary>
	public class ExecuteCommandDefinition : BaseCommandDefinition
	{
		/// <summary>
		/// The WPF command this command binds
		/// </summary>
		public System.Windows.Input.ICommand BoundCommand { get; }
		
		/// <inheritdoc/>
		public ExecuteCommandDefinition(string id, System.Windows.Input.ICommand bound_cmd) : base(id)
		{
			BoundCommand = bound_cmd;
		}
	}

	/// <summary>
	/// Toggle command definition within the structure
	/// </summary>
	public class ToggleCommandDefinition : BaseCommandDefinition, ICommandDefinition
	{
		/// <inheritdoc/>
		public string Icon { get; set; }

		/// <inheritdoc/>
		public char Accelerator { get; set; }

		/// <inheritdoc/>
		public string Shortcut { get; set; }

		/// <inheritdoc/>
		public List<string> WindowTypes { get; set; }
		
		/// <inheritdoc/>
		public bool Toggles { get; set; }

		/// <inheritdoc/>
		public ToggleCommandDefinition(string id) : base(id)
		{
			// '\0' means the command has no accelerator key.
			Accelerator = '\0';
		}
	}

	/// <inheritdoc/>
	public class FloatCommandDefinition : BaseCommandDefinition
	{
		/// <inheritdoc/>
		public FloatCommandDefinition(string id) : base(id)
		{
		}
	}

	/// <inheritdoc/>
	public class IntCommandDefinition : BaseCommandDefinition
	{
		/// <inheritdoc/>
		public IntCommandDefinition(string id) : base(id)
		{
		}
	}

	/// <inheritdoc/>
	public class StringCommandDefinition : BaseCommandDefinition
	{
		/// <inheritdoc/>
		public StringCommandDefinition(string id) : base(id)
		{
		}
	}

	/// <summary>
	/// Represents the color command and its ids defined in the structure
	/// </summary>
	public class ColorCommandDefinition : BaseCommandDefinition
	{
		/// <inheritdoc/>
		public ColorCommandDefinition(string id) : base(id)
		{
		}
	}


	/// <summary>
	/// Represents the combo command and its ids defined in the structure
	/// </summary>
	public class ComboCommandDefinition : BaseCommandDefinition
	{
		public ComboCommandDefinition(string id) : base(id)
		{
		}
	}

	/// <summary>
	/// Represents the tree combo command and its ids defined in the structure
	/// </summary>
	public class TreeComboCommandDefinition : BaseCommandDefinition
	{
		public TreeComboCommandDefinition(string id) : base(id)
		{
		}
	}

	/// <summary>
	/// Represents a command reference element in the structure
	/// </summary>
	public class CommandRefDefinition : ICommandRefDefinition
	{
		#region ICommandStructureElement Members

		/// <inheritdoc/>
		public CommandRefDefinition(string id)
		{
			Id = id;
		}
		
		/// <inheritdoc/>
		public string Id { get; set ; }
	
		#endregion
	}

	/// <summary>
	/// Represents the popup menu definition within the structure
	/// </summary>
	public class PopupMenuDefinition : CommandRefDefinition, IPopupMenuDefinition
	{
		/// <inheritdoc/>
		public PopupMenuDefinition(string id) : base(id)
		{
			// '\0' means the menu has no accelerator key.
			Accelerator = '\0';
		}

		/// <inheritdoc/>
		public string Icon { get; set; }

		/// <inheritdoc/>
		public char Accelerator { get; set; }

		/// <inheritdoc/>
		public IEnumerable<ICommandRefDefinition> Commands
		{
			get
			{
				return m_commands;
			}
		}

		/// <inheritdoc/>
		public void AddCommand(ICommandRefDefinition command)
		{
			// Unlike categories, pop-up entries keep their order and allow duplicates, since
			// separators and repeated refs may appear more than once.
			m_commands.Add(command);
		}

		/// <inheritdoc/>
		public void InsertCommand(ICommandRefDefinition command, int index)
		{
			m_commands.InsertCommand(command, index);
		}

		/// <inheritdoc/>
		public void RemoveCommand(string Id)
		{
			m_commands.RemoveCommand(Id);
		}

		private CommandRefList m_commands = new CommandRefList();
	}

	/// <inheritdoc/>
	public class SeparatorRef : CommandRefDefinition
	{
		public SeparatorRef() : base(CommandRefTypes.Separator.ToString() + Count++) { }

		static private int Count { get; set; }
	}

	/// <inheritdoc/>
	public class PlaceholderRef : CommandRefDefinition
	{
		public PlaceholderRef() : base(CommandRefTypes.Placeholder.ToString() + Count++) { }

		static private int Count { get; set; }
	}

	/// <summary>
	/// Convenience class to work with command reference lists
	/// </summary>
	public class CommandRefList : List<ICommandRefDefinition>
	{
		/// <inheritdoc/>
		public CommandRefList()
		{
		}

		/// <inheritdoc/>
		public CommandRefList(IEnumerable<ICommandRefDefinition> fromList) : base(fromList)
		{
		}

		/// <summary>
		/// Find the command reference definition from its id, or null if it doesn't exist
		/// </summary>
		/// <param name="Id">The id to match</param>
		public ICommandRefDefinition FindCommand(string Id)
		{
			m_search_Id = Id;
			return Find(CommandIdMatches);
		}

		/// <summary>
		/// Find the index of the command reference definition from its id, or -1 if it doesn't exist
		/// </summary>
		/// <param name="Id">The id to match</param>
		public int FindIndexOf(string Id)
		{
			m_search_Id = Id;
			return FindIndex(CommandIdMatches);
		}
		
		/// <summary>
		/// Find all command reference definitions with id, or an empty list if they don't exist
		/// </summary>
		/// <param name="Id">The id to match</param>
		public List<ICommandRefDefinition> FindAllCommands(string Id)
		{
			// Returns a new list, which is empty when nothing matches, never null.
			m_search_Id = Id;
			return FindAll(CommandIdMatches);
		}

		private bool CommandIdMatches(ICommandRefDefinition listItem)
		{
			// Ids match ordinally and ignore case, so "Copy" and "COPY" are the same command
			// reference here.
			if (listItem.Id.Equals(m_search_Id, StringComparison.OrdinalIgnoreCase))
				return true;
			else return false;
		}

		/// <summary>
		/// Find the nth separator
		/// </summary>
		/// <param name="n">Number of the separator to find</param>
		/// <returns>Index of the separator in the command list or -1</returns>
		public int FindSeparator(int n)
		{
			// n is zero-based: the counter starts at -1 so the first separator found brings it to
			// 0. For [A, Sep, B, Sep], n = 1 returns 3. The local Count hides the list's Count, so
			// base.Count is used for the length.
			int Count = -1;
			for (int i = 0; i < base.Count; i++)
			{
				if (base[i] as SeparatorRef != null)
					Count++;

				if (Count == n)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Find the nth placeholder
		/// </summary>
		/// <param name="n">Number of the placeholder to find</param>
		public int FindPlaceholder(int n)
		{
			// Same zero-based counting as FindSeparator, over PlaceholderRef entries. For [Ph, A,
			// Ph], n = 1 returns 2.
			int Count = -1;
			for (int i = 0; i < base.Count; i++)
			{
				if (base[i] as PlaceholderRef != null)
					Count++;

				if (Count == n)
					return i;
			}
			return -1;
		}

		/// <inheritdoc/>
		public void AddCommand(ICommandRefDefinition command)
		{
			Add(command);
		}

		/// <inheritdoc/>
		public void InsertCommand(ICommandRefDefinition command, int index)
		{
			// Any index outside 0..Count-1 appends instead of throwing. With 3 entries, both index
			// 3 and index -1 add at the end.
			if (index >= 0 && index < Count)
				Insert(index, command);
			else
				Add(command);
		}

		/// <inheritdoc/>
		public void RemoveCommand(string Id)
		{
			ICommandRefDefinition c;
			// Each pass finds the first remaining match until none is left, so every entry with
			// this id is removed, regardless of case. An id with no match leaves the list
			// unchanged.
			while ((c = FindCommand(Id)) != null)
			{
				Remove(c);
			}
		}

		/// <summary>
		/// The predicate CommandIdMatches takes no id argument, so every Find method stores the id
		/// here before searching. Two searches on the same list must not overlap.
		/// </summary>
		private string m_search_Id;
	}
}
