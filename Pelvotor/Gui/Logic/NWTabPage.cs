/*
 * Defines a small tab page record and a typed list of NWListItem objects. NWTabPage holds a
 * caption and a page that is either a logical control or a Windows Forms control, stored as
 * object. NWListItemCollection builds on CollectionBase: its validation hooks reject anything that
 * is not an NWListItem. Its completion hooks turn each insert, remove, replace and clear into a
 * CollectionChanged event.
 */
using Autodesk.Pelvotor.Gui.Interface;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Logic
{
    public class NWTabPage

    {
        /// <summary>
        /// Typed as object because the two constructors accept unrelated page kinds, so callers
        /// must test the type of Page before using it.
        /// </summary>
        private object page;
        /// <summary>
        /// Defaults to false and is plain storage; nothing raises an event when it changes.
        /// </summary>
        private bool visible;
        private string text = string.Empty;

        public NWTabPage(string tabText, ILogicalControl pageObject)
        {
            this.text = tabText;
            this.page = pageObject;
        }

        public NWTabPage(string tabText, Control pageObject)
        {
            this.text = tabText;
            this.page = pageObject;
        }

        public string Text { get { return this.text; } }

        public object Page { get { return this.page; } }

        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        
    }

    public class NWListItemCollection : CollectionBase
    {
        /// <summary>
        /// The setter goes through CollectionBase.List, so OnValidate, OnSet and OnSetComplete run
        /// and the replacement is reported to listeners.
        /// </summary>
        public NWListItem this[int index]
        {
            get { return (NWListItem)this.List[index]; }
            set { this.List[index] = value; }
        }

        public int Add(NWListItem value) { return this.List.Add(value); }

        public int IndexOf(NWListItem value) { return this.List.IndexOf(value); }

        public void Insert(int index, NWListItem value) { this.List.Insert(index, value); }

        public void Remove(NWListItem value) { this.List.Remove(value); }

        public Boolean Contains(NWListItem value) { return this.List.Contains(value); }
        // Perform additional custom processes before inserting a new element into the CollectionBase.
        protected override void OnInsert(int index, Object value)
        {
            // The as cast yields null both for null and for any other type, so null items are
            // rejected as well.
            NWListItem item = value as NWListItem;
            if (item == null) throw new ArgumentException("value must be of type NWListItem.", "value");
        }
        // Perform additional custom processes when removing an element from the CollectionBase.
        protected override void OnRemove(int index, Object value)
        {
            NWListItem item = value as NWListItem;
            if (item == null) throw new ArgumentException("value must be of type NWListItem.", "value");
        }

        // Perform additional custom processes when setting an element in the CollectionBase.
        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            NWListItem item = newValue as NWListItem;
            if (item == null) throw new ArgumentException("newValue must be of type NWListItem.", "newValue");
        }
        // Perform additional custom processes when validating a value.
        protected override void OnValidate(Object value)
        {
            // CollectionBase calls OnValidate before the insert, remove and set hooks, so a wrong
            // type is normally caught here first.
            NWListItem item = value as NWListItem;
            if (item == null) throw new ArgumentException("value must be of type NWListItem.");
        }

        protected override void OnInsertComplete(int index, object value)
        {
            OnCollectionChanged(new Events.NWCollectionArgs(Events.NWCollectionArgs.EventType.Insert, (NWListItem)value, index));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            OnCollectionChanged(new Events.NWCollectionArgs(Events.NWCollectionArgs.EventType.Remove, (NWListItem)value, index));
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // A replacement is reported as a Remove of the old item followed by an Insert of the
            // new one at the same index. Listeners therefore only need to handle those two kinds
            // plus Clear.
            OnCollectionChanged(new Events.NWCollectionArgs(Events.NWCollectionArgs.EventType.Remove, (NWListItem)oldValue, index));
            OnCollectionChanged(new Events.NWCollectionArgs(Events.NWCollectionArgs.EventType.Insert, (NWListItem)newValue, index));
        }

        protected override void OnClearComplete()
        {
            // Clear is reported once, with no item and index -1, after all items are already gone.
            OnCollectionChanged(new Events.NWCollectionArgs(Events.NWCollectionArgs.EventType.Clear, null, -1));
        }

        public event Events.NWCollectionArgs.Handler CollectionChanged;

        /// <summary>
        /// Public, so outside code can also raise CollectionChanged; with no subscribers it does
        /// nothing.
        /// </summary>
        public void OnCollectionChanged(Events.NWCollectionArgs e)
        {
            if (this.CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }
    }
}
