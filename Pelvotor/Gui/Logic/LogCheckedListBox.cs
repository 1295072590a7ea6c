using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;

using System;
using System.Collections;

namespace Autodesk.Pelvotor.Gui.Logic
{
    /// <summary>
    /// Checked list logic. Only items whose state is not NWUnchecked are kept in checkedItems, so
    /// any item absent from it reads as unchecked.
    /// </summary>
    public class LogCheckedListBox : LogListControl
    {
        #region Instance Variables ***********************************************

        /// <summary>
        /// Maps each checked or indeterminate item to its NWCheckState. Unchecked items are removed
        /// rather than stored.
        /// </summary>
        private IDictionary checkedItems = new Hashtable();

        #endregion Instance Variables *******************************************

        #region Public Interface *************************************************

        /// <summary>
        /// Gets Items returns an array of Items that have been changed to
        /// the NWCheckState.Checked state.  These are the user viewable items
        /// such as ToolItems.
        /// </summary>
        public IListItem[] CheckedItems
        {
            get
            {
                // The array holds both checked and indeterminate items, in hash order rather than
                // list order. With no checked items it is empty, never null.
                IListItem[] items = new IListItem[checkedItems.Count];
                int        i = 0;

                foreach(DictionaryEntry ent in checkedItems)
                {
                    items[i] = (IListItem)ent.Key;
                    i++;
                }

                return items;
            }
        }

        /// <summary>
        /// Handles event inputs and converts those applicable for this object.
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">All event argument objects should derive from EventArgs</param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }

            ListItemCheckArgs eventArg = e as ListItemCheckArgs;
            if (eventArg != null)
            {
                SetCheckState(eventArg.Item, eventArg.CheckState);
            }
            else
            {
                base.EventReceiver(sender, e);
            }
        }

        /// <summary>
        /// Sets the check state for a ListItem.
        /// </summary>
        /// <param name="item">ListItem to change</param>
        /// <param name="newState">new check state</param>
        public virtual void SetCheckState(IListItem item, NWCheckState newState)
        {
            // ensures Item is within list
            if (!m_items.Contains(item))
            {
                // Items not in m_items are ignored silently, so no state is stored and no event
                // fires for them.
                return;
            }

            NWCheckState oldState = GetCheckState(item);

            // same as previous
            if (oldState == newState)
            {
                // Setting the same state again raises no event, so listeners only see real
                // transitions.
                return;
            }

            // transition back to unchecked
            if (newState == NWCheckState.Unchecked)
            {
                // Removing the entry is what makes the item read as unchecked again; GetCheckState
                // falls back to NWUnchecked.
                checkedItems.Remove(item);
                OnCheckListUpdated(item, newState);
                return;
            }

            // transition to Checked or Indeterminate
            if (oldState == NWCheckState.Unchecked)
            {
                // Add is only reached when the key is absent, because an unchecked item has no
                // entry.
                checkedItems.Add(item, newState);
            }
            else
            {
                // just reset the value
                checkedItems[item] = newState;
            }

            // This runs after checkedItems is updated, so handlers reading GetCheckState see the
            // new state.
            OnCheckListUpdated(item, newState);
        }

        /// <summary>
        /// Sets the check state for a ListItem at the specified index.
        /// </summary>
        /// <param name="index">Index of the ListItem that is to be changed</param>
        /// <param name="state">new check state</param>
        public void SetCheckState(int index, NWCheckState state)
        {
            // An out-of-range index is ignored rather than throwing.
            if (index < 0 || index >= m_items.Count)
            {
                return;
            }
            SetCheckState(m_items[index], state);
        }

        /// <summary>
        /// Gets the check state for a ListItem at the specified index.
        /// </summary>
        /// <param name="index">Index of the ListItem</param>
        /// <returns>ListItem's NWCheckState</returns>
        public NWCheckState GetCheckState(int index)
        {
            if (index < 0 || index >= m_items.Count)
            {
                // An out-of-range index returns NWThreeState, which SetCheckState never stores, so
                // callers can tell it apart from a real item state.
                return NWCheckState.Indeterminate;
            }
            return GetCheckState(m_items[index]);
        }

        /// <summary>
        /// Gets the check state for the ListItem.
        /// </summary>
        /// <param name="item">ListItem</param>
        /// <returns>ListItem's NWCheckState</returns>
        public NWCheckState GetCheckState(IListItem item)
        {
            if (checkedItems.Contains(item))
            {
                return (NWCheckState)checkedItems[item];
            }
            // Any item without an entry, including one not in the list, reports unchecked.
            return NWCheckState.Unchecked;
        }

        /// <summary>
        /// InsertItem at index in ListVector with an initial NWCheckstate
        /// </summary>
        public IListItem InsertItem(string itemText, int index, NWCheckState currentState)
        {
            IListItem item = InsertItem(itemText, index);
            if (item != null)
            {
                // The initial state goes through SetCheckState, so a non-unchecked state raises
                // ItemCheckEvent and a logic change. NWUnchecked raises nothing.
                SetCheckState(item, currentState);
            }
            return item;
        }

        #endregion Public Interface *********************************************

        #region Events ***********************************************************

        /// <summary>
        /// Event for notifying listeners that the ItemCheck state has changed.
        /// ItemCheckEvent will return the specific item and the new check
        /// state as parameters.
        /// </summary>
        public event ItemCheckHandler ItemCheckEvent;

        /// <summary>
        /// The typed ItemCheckEvent fires first, then the generic logic-changed notification with
        /// the same item and state.
        /// </summary>
        protected void OnCheckListUpdated(IListItem listItem, NWCheckState state)
        {
            if (ItemCheckEvent != null)
            {
                ItemCheckEvent(listItem, state);
            }

            OnLogicChanged(this, new ListItemCheckArgs(listItem, state));
        }

        #endregion Events *******************************************************
    }
}
