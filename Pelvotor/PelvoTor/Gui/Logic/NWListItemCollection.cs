/*
 * Holds NWListItem objects in an untyped CollectionBase list and raises CollectionChanged after
 * each change. The typed Add, Insert, Remove and indexer go through the base List, which calls the
 * validation hooks before a change and the Complete hooks after it. The validation hooks reject
 * anything that is not an NWListItem, including null, with an ArgumentException. Each Complete
 * hook turns the change into one or two NWCollectionArgs and passes them to subscribers through
 * OnCollectionChanged.
 */
using System;
using System.Collections.Generic;

using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using System.Collections;

namespace PelvoTor.Gui.Logic
{
    /// <summary>
    /// Strongly typed collection of NWListItem objects.
    /// </summary>
    public class NWListItemCollection : CollectionBase
    {

        #region NWListItemCollection Events

        // Events ------------------------------------------------
        public event NWCollectionArgs.Handler CollectionChanged;

        #endregion


        #region Properties

        // Properties --------------------------------------------

        /// <summary>
        /// Access an item in the collection
        /// </summary>
        public NWListItem this[int index]
        {
            // The cast cannot fail for stored items because every write path is type-checked by
            // the validation hooks.
            get { return ((NWListItem)List[index]); }
            // Writing through List rather than the inner list runs OnValidate, OnSet and
            // OnSetComplete, so replacing an item raises events.
            set { List[index] = value; }
        }
        
        #endregion

        #region Public API

        // Public API --------------------------------------------

        /// <summary>
        /// Adds an item to the list
        /// </summary>
        /// <param name="value"></param>
        public int Add(NWListItem value)
        {
            // Returns the index the base list assigns, which is the count before the add; a null
            // value is rejected by OnValidate before anything is stored.
            return List.Add(value);
        }

        /// <summary>
        /// Get the index of an value if it exists
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int IndexOf(NWListItem value)
        {
            // Returns -1 when the item is not in the list.
            return List.IndexOf(value);
        }

        /// <summary>
        /// Insert an item in the list
        /// </summary>
        public void Insert(int index, NWListItem value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Remove a value from the list
        /// </summary>
        public void Remove(NWListItem value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Does the invoked value exist in this list
        /// </summary>
        public bool Contains(NWListItem value)
        {
            return List.Contains(value);
        }

        #endregion

        #region Operational Modifiers To Base CollectionBase

        // CollectionBase -----------------------------------------

        protected override void OnInsert(int index, object value)
        {
            // Repeats the type test for the insert step; throwing here stops the insert before the
            // item is stored.
            NWListItem newVal = value as NWListItem;
            if (newVal == null)
            {
                throw new ArgumentException("value must be of type NWListItem.", "value");
            }
        }

        protected override void OnRemove(int index, object value)
        {
            NWListItem currVal = value as NWListItem;
            if (currVal == null)
            {
                throw new ArgumentException("value must be of type NWListItem.", "value");
            }
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            // Only the new value is checked, because the old value was already validated when it
            // was stored.
            NWListItem newVal = newValue as NWListItem;
            if (newVal == null)
            {
                throw new ArgumentException("newValue must be of type NWListItem.", "newValue");
            }
        }

        protected override void OnValidate(object value)
        {
            NWListItem val = value as NWListItem;
            if (val == null)
            {
                throw new ArgumentException("value must be of type NWListItem.");
            }   
        }

        protected override void OnInsertComplete(int index, object value)
        {
            // Runs after the item is stored, so the event carries the item and the index it now
            // occupies.
            OnCollectionChanged(new NWCollectionArgs(NWCollectionArgs.EventType.Insert, (NWListItem)value, index));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            OnCollectionChanged(new NWCollectionArgs(NWCollectionArgs.EventType.Remove, (NWListItem)value, index));
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // A replacement is reported as a Remove of the old item followed by an Insert of the
            // new one at the same index, so a listener only has to handle those two kinds to
            // follow it.
            OnCollectionChanged(new NWCollectionArgs(NWCollectionArgs.EventType.Remove, (NWListItem)oldValue, index));
            OnCollectionChanged(new NWCollectionArgs(NWCollectionArgs.EventType.Insert, (NWListItem)newValue, index));
        }

        protected override void OnClearComplete()
        {
            // Clearing sends a single event with no item and index -1 instead of one Remove per
            // item, so listeners must treat it as the whole list being emptied.
            OnCollectionChanged(new NWCollectionArgs(NWCollectionArgs.EventType.Clear, null, -1));
        }


        #endregion


        #region Events

        // Events -------------------------------------------
        public void OnCollectionChanged(NWCollectionArgs e)
        {
            // With no subscribers the event is null and nothing is raised; because the method is
            // public, outside code can also raise the event.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }
 
        #endregion
    }
}
