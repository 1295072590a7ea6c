using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
	/// <summary>
	/// Keeps the item list and selection apart from any on-screen control and reports every change
	/// through OnLogicChanged so the physical list can mirror it.
	/// </summary>
	public abstract class LogListControl : LogEditControl
	{
		/// <summary>
		/// A list of available list items
		/// </summary>
		public ReadOnlyCollection<IListItem> ListItems
		{ 
			get
			{
				// The wrapper is a live view of the item list, not a snapshot, so later inserts
				// and removals appear in it.
				return new ReadOnlyCollection<IListItem>(m_items);
			}
		}

		/// <summary>
		/// Is this list sorted automatically?
		/// </summary>
		public bool Sorted
		{
			get { return m_sorted; }
		}

		/// <summary>
		/// Insert a range of list items at the index given.
		/// If the index is outside the existing range, the list
		/// will simply append.
		/// </summary>
		/// <param name="listItems">the items to insert</param>
		/// <param name="index">the index at which to insert the list item</param>
		public void InsertRange(List<IListItem> listItems, int index)
		{
			if (index < 0 || index >= m_items.Count)
				m_items.AddRange(listItems);
			else
				m_items.InsertRange(index, listItems);
			// Sorting needs IListItem to be comparable, and after a sort the index carried in the
			// event may not be where the items ended up.
			if (Sorted)
				m_items.Sort();
			OnLogicChanged(this, new ListControlArgs(ListControlArgs.EventType.InsertRange,
				listItems, index));
		}

		/// <summary>
		/// Insert a range of list items at the index given.
		/// If the index is outside the existing range, the list
		/// will simply append.
		/// </summary>
		/// <param name="listItems"></param>
		/// <param name="index"></param>
		public void InsertRange(List<String> listItems, int index)
		{
			List<IListItem> newItems = new List<IListItem>();
			foreach (String itemText in listItems)
			{
				newItems.Add(new NWListItem(itemText));
			}
			InsertRange(newItems, index);
		}

		/// <summary>
		/// Insert a list item at the index given.
		/// If the index is outside the existing range, the list
		/// will simply append.
		/// </summary>
		/// <param name="newItem">the item to insert</param>
		/// <param name="index">the index at which to insert the list item</param>
		public int InsertItem(IListItem newItem, int index)
		{
			// A null item is refused with -1 rather than stored, so the list never holds null
			// entries through this path.
			if (newItem == null)
				return -1;

			if (index < 0 || index >= m_items.Count)
				m_items.Add(newItem);
			else
				m_items.Insert(index, newItem);
			if (Sorted)
				m_items.Sort();
			OnLogicChanged(this, new ListControlArgs(ListControlArgs.EventType.InsertItem, newItem, index));
			// The index is read back after a possible sort, so it can differ from the index
			// requested.
			return m_items.IndexOf(newItem);
		}
		/// <summary>
		/// Insert an item into the list display at the given index. Out of range
		/// values are accepted and the item is simply appended.
		/// </summary>
		/// <param name="itemText">The text to be displayed in the list</param>
		/// <param name="index">the index at which to insert the item</param>
		/// <returns>A List Item instance</returns>
		public IListItem InsertItem(string itemText, int index)
		{
			IListItem newItem = new NWListItem(itemText);
			InsertItem(newItem, index);
			return newItem;
		}

		/// <summary>
		/// Add an item to the end of the list
		/// </summary>
		/// <param name="itemText">Text to be added</param>
		public IListItem AddItem(string itemText)
		{
			return InsertItem(itemText, -1);
		}

		/// <summary>
		/// Add an item to the end of the list
		/// </summary>
		/// <param name="item">Item to be added</param>
		public int AddItem(IListItem item)
		{
			return InsertItem(item, -1);
		}

		/// <summary>
		/// Remove the specified item in the list if it is present
		/// </summary>
		/// <param name="itemText"></param>
		public void RemoveItem(string itemText)
		{
			IListItem item = FindItem(itemText);
			if (item != null)
				RemoveItem(item);
		}

		/// <summary>
		/// Find the Item with the specified string as its text
		/// </summary>
		/// <param name="itemText"></param>
		/// <returns></returns>
		public IListItem FindItem(string itemText)
		{
			// The search text is kept in a field because the Find predicate cannot take it as an
			// argument; concurrent searches would interfere.
			m_search_text = itemText;
			return m_items.Find(MatchItemText);
		}
		private bool MatchItemText(IListItem item)
		{
			if (String.Equals(item.Text, m_search_text))
				return true;
			return false;
		}

		/// <summary>
		/// Remove the item at the given index
		/// </summary>
		/// <param name="index"></param>
		public void RemoveItem(int index)
		{
			if (index >= m_items.Count || index < 0)
				return;
			RemoveItem(m_items[index]);
		}

		/// <summary>
		/// Remove the specified item in the list if it is present
		/// </summary>
		/// <param name="listItem"></param>
		public void RemoveItem(IListItem listItem)
		{
			// The item leaves the selection silently, with no deselection event raised for it.
			if (m_current_selection.Contains(listItem))
				m_current_selection.Remove(listItem);
			m_items.Remove(listItem);
			OnLogicChanged(this, new ListControlArgs(ListControlArgs.EventType.RemoveItem, listItem));
		}
		
		/// <summary>
		/// Remove a range of Items from the combo list.
		/// Empty index values are silently ignored.
		/// </summary>
		/// <param name="listItems">a list of the items to remove</param>
		public void RemoveRange(List<IListItem> listItems)
		{
			foreach (IListItem listItem in listItems)
				RemoveItem(listItem);
		}

		/// <summary>
		/// Remove a range of items from the underlying list.
		/// </summary>
		/// <param name="index">The starting position</param>
		/// <param name="count">The number of items to remove from the starting position.</param>
		public void RemoveRange(int index, int count)
		{
			// Removed items leave the selection silently, and a bad range throws before
			// any event is sent.
			foreach (IListItem item in m_items.GetRange(index, count))
				m_current_selection.Remove(item);
			m_items.RemoveRange(index, count);
			OnLogicChanged(this, new ListControlArgs(ListControlArgs.EventType.RemoveRange, count, index));
		}

		/// <summary>
		/// Clears the current listing completely
		/// </summary>
		public void Clear()
		{
			// The selection is cleared silently along with the items.
			m_current_selection.Clear();
			m_items.Clear();
			OnLogicChanged(this, new ListControlArgs(ListControlArgs.EventType.Clear));
		}

		/// <summary>
		/// The item instance at the specified index in the combo list;
		/// Setting to null or empty string removes the item.
		/// Index values out of range simply append the item.
		/// </summary>
		public IListItem this[int index]
		{
			set
			{
				// Assigning null removes the item at that index instead of storing a null entry.
				if (value == null)
				{ RemoveItem(index); return; }
				if (m_items.Count > index && index >= 0)
				{
					m_items[index] = value;
					OnLogicChanged(this, new ListControlArgs(ListControlArgs.EventType.ReplaceItem,
						value, index));
					// The replace event carries the pre-sort index, and sorting happens after
					// listeners are told.
					if (Sorted)
						m_items.Sort();
				}
				else
					AddItem(value);
			}
			get
			{
				// Only indices past the end return null; a negative index throws from the list.
				if (m_items.Count > index)
					return m_items[index];
				else
					return null;
			}
		}

		/// <summary>
		/// Get or set the index of the currently selected item.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				if (m_current_selection.Count == 0)
					return -1;
				// Reports the first selected item's position; with several selected the others are
				// ignored.
				return m_items.IndexOf(m_current_selection[0]);
			}
			set
			{
				SetSelected(value, true);
			}
		}

		/// <summary>
		/// Check if an item is currently selected.
		/// </summary>
		public bool HasSelection
		{
			get { return m_current_selection.Count > 0; }
		}

		/// <summary>
		/// Get or set the currently selected item.
		/// </summary>
		public IListItem SelectedItem
		{
			get
			{
				if (m_current_selection.Count > 0)
					return m_current_selection[0];
				return null;
			}
			set
			{
				SetSelected(value, true);
			}
		}

		/// <summary>
		/// Set the controls to display a selected item or not.
		/// </summary>
		/// <param name="item">The item to update the selected state of</param>
		/// <param name="selected">True if the item is to be selected</param>
		public virtual void SetSelected(IListItem item, bool selected)
		{
			// Null is let through so a null selection can be recorded, but items not in the list
			// are ignored.
			if ((item == null) || m_items.Contains(item))
			{
				if (m_current_selection.Contains(item) && !selected)
				{
					m_current_selection.Remove(item);
					OnSelectionUpdated(item, false);
				}
				if (!m_current_selection.Contains(item))
				{
					if (selected)
					{
						// In single-selection mode the old item is replaced without its own
						// deselect event.
						if (m_select_mode == NWSelectionMode.One)
							m_current_selection.Clear();
						m_current_selection.Add(item);
						OnSelectionUpdated(item, true);
					}
				}
			}
		}

		/// <summary>
		/// Set the selected state of the item at the given index, if it exists.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="selected"></param>
		public void SetSelected(int index, bool selected)
		{
			if (index < 0 || index >= m_items.Count)
				return;
			SetSelected(m_items[index], selected);
		}

		/// <summary>
		/// Set the item with the given text to be selected, if it exists.
		/// </summary>
		/// <param name="itemText"></param>
		/// <param name="selected"></param>
		public void SetSelected(String itemText, bool selected)
		{
			IListItem listItem = FindItem(itemText);
			if (listItem == null)
				return;
			SetSelected(listItem, selected);
		}

		#region LogicControl interface support
		/// <summary>
		/// Gets and sets the user input data value.
		/// </summary>
		public override object InputData
		{
			// Returns null when nothing is selected.
			get { return SelectedItem == null ? null : SelectedItem.ToString(); }
			set
			{
				// Types other than IListItem, int or string are ignored, and a null value throws.
				if (value is IListItem)
					SelectedItem = (IListItem)value;
				else if (value.GetType().Equals(typeof(int)))
					SetSelected((int)value, true);
				else if (value.GetType().Equals(typeof(string)))
					SetSelected((string)value, true);
			}
		}
		#endregion

		/// <summary>
		/// Receives events from base contol, when they are of type ListSelectionArgs.
		/// </summary>
		public override void EventReceiver(object sender, EventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");
			ListSelectionArgs lsArgs = e as ListSelectionArgs;
			if (lsArgs != null)
			{
				IListItem newItem = lsArgs.Item;
				bool newSelected = lsArgs.Selected;
				// This is a first-time new item coming through,
				// we need to add it to the view.
				if (newSelected && !m_items.Contains(newItem))
					InsertItem(newItem, -1);
				SetSelected(newItem, newSelected);
			}
			else
				base.EventReceiver(sender, e);

		}

		/// <summary>
		/// Notify all listeners that the selection state of an item has changed.
		/// </summary>
		/// <param name="listItem">The list item whose selection changed.</param>
		protected void OnSelectionUpdated(IListItem listItem, bool selected)
		{
			ListSelectionArgs select_event = new ListSelectionArgs(listItem, selected);
			// The physical control hears of the change before external SelectionUpdated
			// subscribers.
			OnLogicChanged(this, select_event);
			if (SelectionUpdated != null)
				SelectionUpdated(listItem, selected);
		}
		/// <summary>
		/// Event to be hooked in order to monitor selection changes
		/// </summary>
		public event SelectionHandler SelectionUpdated;

		public LogListControl()
		{ }

		public LogListControl(bool sortedList)
		{ m_sorted = sortedList; }

		protected List<IListItem> m_items = new List<IListItem>();
		protected List<IListItem> m_current_selection = new List<IListItem>();
		protected NWSelectionMode m_select_mode = NWSelectionMode.One;
		protected bool m_sorted;
		private string m_search_text = String.Empty;
	}

}
