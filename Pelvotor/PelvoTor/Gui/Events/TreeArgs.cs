namespace PelvoTor.Gui.Events
{
    using System;

    /// <summary>
    /// Event arguments for tree events
    /// </summary>
    /// <remarks>
    /// Use the type property to determine the event being delivered.
    /// Use index for appropriate operations
    /// </remarks>
    public class TreeArgs : EventArgs
    {
        /// <summary>
        /// Several types such as ShowPlus, CheckBoxes, Images and Sorted change a tree setting, and
        /// for these Index may not point at a child.
        /// </summary>
        public enum EventType
        {
            InsertChild,
            RemoveChild,
            ClearAll,
            ShowPlus,
            CheckBoxes,
            Images,
            Sorted,
            Edit
        }

        private EventType m_type;
        private object m_value;
        private int m_index;

        /// <summary>
        /// Value holds the previous value where there is one; otherwise it may be null.
        /// </summary>
        public TreeArgs(EventType type, object value, int index)
        {
            Type = type;
            Value = value;
            Index = index;
        }

        /// <summary>
        /// Event type
        /// </summary>
        public EventType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// Old value where appropriate
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Index of the child where appropriate
        /// </summary>
        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }
    }
}
