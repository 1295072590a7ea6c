namespace PelvoTor.Gui.Events
{
    /// <summary>
    /// Event arguments for list control events
    /// </summary>
    /// <remarks>
    /// Use Type to determine the manipulation type.
    /// Use Item for generic or string list item manipulation.
    /// Use Index for any appropriate operations.
    /// </remarks>
    public class ListControlArgs : System.EventArgs
    {
        /// <summary>
        /// The meaning of Value and Index depends on Type; for Clear neither is used.
        /// </summary>
        public enum EventType
        {
            InsertItem,
            InsertRange,
            RemoveItem,
            RemoveRange,
            ReplaceItem,
            MoveItem,
            Clear
        }

        private EventType m_type;
        private object m_value;
        private int m_index;

        /// <summary>
        /// Chains through the shorter constructors, so Type is set first, then Value, then Index.
        /// </summary>
        public ListControlArgs(EventType type, object value, int index)
            : this(type, value)
        {
            Index = index;
        }

        /// <summary>
        /// Index stays 0 when this constructor is used, and 0 is also a valid position, so Type
        /// must be checked before Index is read.
        /// </summary>
        public ListControlArgs(EventType type, object value)
            : this(type)
        {
            Value = value;
        }

        /// <summary>
        /// Value is left null and Index is left 0.
        /// </summary>
        public ListControlArgs(EventType type)
        {
            Type = type;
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
        /// The value for any event where appropriate
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// The index for the item where appropriate
        /// </summary>
        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }
    }
}
