/*
 * Keeps a list that accepts only System.Drawing images, built on CollectionBase, and raises
 * CollectionChanged after each insert, remove, replace or clear. The typed methods pass their
 * calls to the base List. Its hooks reject any non-Image value before the list changes and fire
 * the event once the change is done.
 */
namespace Autodesk.Pelvotor.Gui.Logic
{
    using System;
    using System.Collections;
    using System.Drawing;

    public class NWImageCollection : CollectionBase
    {
        /// <summary>
        /// Setting through the indexer runs OnValidate and OnSet first, so a null or non-Image
        /// value throws ArgumentException and leaves the slot unchanged.
        /// </summary>
        public Image this[int index]
        {
            get
            {
                return (Image) this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }
        /// <summary>
        /// Returns the new item's position, which is the count before the add, for example 3 when
        /// three images were already held.
        /// </summary>
        public int Add(Image value)
        {
            return this.List.Add(value);
        }
        public int IndexOf(Image value)
        {
            return this.List.IndexOf(value);
        }

        public void Insert(int index, Image value)
        {
            this.List.Insert(index, value);
        }
        public void Remove(Image value)
        {
            this.List.Remove(value);
        }
        public bool Contains(Image value)
        {
            return this.List.Contains(value);
        }
        protected override void OnInsert(int index, Object value)
        {
            if( !(value is Image) )
                throw new ArgumentException("value must be of type Image.", 
                    "value");
        }
        protected override void OnRemove(int index, Object value) 
        {
            if( !(value is Image) )
                throw new ArgumentException("value must be of type Image.", 
                    "value");
        }
        protected override void OnSet(int index, Object oldValue, Object newValue) 
        {
            if( !(newValue is Image) )
                throw new ArgumentException("newValue must be of type Image.", 
                    "newValue");
        }
        /// <summary>
        /// The base class runs this before each insert, remove and set hook. A null value also
        /// fails here because "is" returns false for null.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            if (!(value is Image))
                throw new ArgumentException("value must be of type Image.");
        }
        protected override void OnInsertComplete(int index, Object value)
        {
            OnCollectionChanged();
        }
        protected override void OnRemoveComplete(int index, Object value)
        {
            OnCollectionChanged();
        }
        protected override void OnSetComplete(int index, Object oldValue, Object newValue)
        {
            OnCollectionChanged();
        }
        /// <summary>
        /// Clear raises the event even if the list was already empty.
        /// </summary>
        protected override void OnClearComplete()
        {
           OnCollectionChanged();
        }

        public event EventHandler CollectionChanged;
        /// <summary>
        /// Handlers receive this collection as sender and an empty EventArgs.
        /// </summary>
        public void OnCollectionChanged()
        {
            // If there are any subscribers, call them all.
            if (CollectionChanged != null)
                CollectionChanged(this, new EventArgs());
        }        
    }
}
