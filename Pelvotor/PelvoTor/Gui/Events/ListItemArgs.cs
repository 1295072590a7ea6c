namespace PelvoTor.Gui.Events
{
    using System;

    /// <summary>
    /// Event arguments for Generic List Items
    /// </summary>
    /// <remarks>
    /// Use the Type property to determine the event type
    /// </remarks>
    public class ListItemArgs : EventArgs
    {
        /// <summary>
        /// Type tells how to read Value: text, image, check state or selection.
        /// </summary>
        public enum EventType
        {
            TextChanged,
            ImageChanged,
            CheckedState,
            Selected
        }

        private EventType m_type;
        private object m_value;
        private int m_index;

        /// <summary>
        /// All three fields are always supplied; Index is the position of the item in its list.
        /// </summary>
        public ListItemArgs(EventType type, object value, int index)
        {
            Type = type;
            Value = value;
            Index = index;
        }

        /// <summary>
        /// Ger the event type
        /// </summary>
        public EventType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// The old value of the item property changed, and the new value
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// The index at which the event occurred
        /// </summary>
        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }
    }
}
