namespace PelvoTor.Gui.Events
{
    using System;

    /// <summary>
    /// Event arguments for collection changed events
    /// </summary>
    /// <remarks>
    /// The Type property should be used to determine the event type.
    /// Remove only returns the indices affected by the change
    /// </remarks>
    public class NWCollectionArgs : EventArgs
    {
        /// <summary>
        /// Handler includes the sender, unlike the value-only handlers used by other arguments.
        /// </summary>
        public delegate void Handler(object sender, NWCollectionArgs e);

        public enum EventType
        {
            Insert,
            Remove,
            Clear
        }

        private EventType m_type;
        private object m_item;
        private int m_index;

        /// <summary>
        /// For Clear events the item and index carry no meaning, so callers may pass null and any
        /// index.
        /// </summary>
        public NWCollectionArgs(EventType type, object item, int index)
        {
            Type = type;
            Item = item;
            Index = index;
        }

        /// <summary>
        /// Get the event type
        /// </summary>
        public EventType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// For insert events the inserted item, otherwise null
        /// </summary>
        public object Item
        {
            get { return m_item; }
            set { m_item = value; }
        }

        /// <summary>
        /// The index of the item for insert events, or the change point for remove events
        /// </summary>
        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }
    }
}
