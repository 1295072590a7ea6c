using System;
using System.Collections;

namespace PelvoTor.Gui.Logic
{
	/// <summary>
	/// Check list model. Only items in a state other than Unchecked are stored in checkedItems,
	/// keyed by the item.
	/// </summary>
	public class LogCheckedListBox : LogListControl
	{
		#region Events
		public event Events.ItemCheckHandler ItemCheckEvent;
		/// <summary>
		/// Event triggered when a list updates its check state.
		/// </summary>
		protected void OnCheckListUpdated(IListItem listItem, NWCheckState state)
		{
			// External handlers run before the view is told through OnLogicChanged.
			if(null != ItemCheckEvent)
				ItemCheckEvent(listItem, state);
			
			OnLogicChanged(this, new Events.ListItemCheckArgs(listItem, state));
		}

		public override void EventReceiver(object sender, System.EventArgs e)
		{
			if(null == e)
				throw new ArgumentNullException("e");

			Events.ListItemCheckArgs args;
			// A check event from the view only updates the state and is not passed to the base
			// receiver.
			if((args = (e as Events.ListItemCheckArgs)) != null)
			{
				SetCheckState(args.Item, args.CheckState);
			}
			else
				base.EventReceiver(sender, e);
		}
		#endregion

		#region CheckedItems
		public IListItem[] CheckedItems
		{
			get
			{
				// Order follows the hashtable, not the list order.
				IListItem[] lis = new IListItem[checkedItems.Count];
				int i = 0;
				foreach(DictionaryEntry e in checkedItems)
				{
					lis[i] = (IListItem)e.Key;
					i++;
				}
				return lis;
			}
		}
		#endregion

		#region SetCheckState
		/// <summary>
		/// Modify a list item's current check state
		/// </summary>
		public virtual void SetCheckState(IListItem item, NWCheckState newState)
		{
			// Make sure the list item exists
			if(!m_items.Contains(item))
				return;
			
			// Make sure we've actually moved to a new check state.
			NWCheckState previousState = GetCheckState(item);
			// An unchanged state returns early, so no event fires and echoes from the view stop
			// here.
			if(previousState == newState)
				return;

			// Unchecked removes the entry, which keeps absent and Unchecked meaning the same.
			if(newState == NWCheckState.Unchecked)
			{
				checkedItems.Remove(item);
				OnCheckListUpdated(item, newState);
				return;
			}

			// If we've moved from unchecked to a check state, we add this
			// item to the checkedItems list, otherwise, we increment the
			// check state.

			if(previousState == NWCheckState.Unchecked)
				checkedItems.Add(item, newState);
			else
				checkedItems[item] = newState;

			// Reached for Unchecked to Checked or Indeterminate, and for changes between those
			// two.
			OnCheckListUpdated(item, newState);
		}

		/// <summary>
		/// Wrapper function to grab a list item and call the primary check state function.
		/// </summary>
		public void SetCheckState(int index, NWCheckState state)
		{
			if(index < 0 || index >= m_items.Count)
				return;
			
			SetCheckState(m_items[index], state);
		}

		/// <summary>
		/// Returns the check state of an item at a specific index
		/// </summary>
		public NWCheckState GetCheckState(int index)
		{
			// An out-of-range index reports Indeterminate, so it cannot be told apart from a real
			// Indeterminate item.
			if(index < 0 || index >= m_items.Count)
				return NWCheckState.Indeterminate;
			
			return GetCheckState(m_items[index]);
		}
		#endregion

		#region GetCheckState
		public NWCheckState GetCheckState(IListItem item)
		{
			if(checkedItems.Contains(item))
				return((NWCheckState)checkedItems[item]);
			
			return NWCheckState.Unchecked;
		}
		#endregion

		#region InsertItemWithState
		public IListItem InsertItem(string itemText, int index, NWCheckState currentState)
		{
			IListItem newItem = InsertItem(itemText, index);

			if(null != newItem)
			{
				// Set the new items state, the state will be stored automatically.
				SetCheckState(newItem, currentState);
			}
			
			return newItem;
		}
		#endregion

		#region Members
		private IDictionary checkedItems = new Hashtable();
		#endregion
	}
}
