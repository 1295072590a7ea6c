namespace PelvoTor.Gui.Events
{
    using System;

    /// <summary>
    /// Event arguments for tree control events
    /// </summary>
    /// <remarks>
    /// Use the type property to determine the event being delivered.
    /// Use index for appropriate operations
    /// </remarks>
    public class TreeControlArgs : EventArgs
    {
        /// <summary>
        /// The Before and Cancel types come in pairs with the After types for expand, collapse,
        /// select, check and edit; the last three types are queries, not notifications.
        /// </summary>
        public enum EventType
        {
            Edit,
            AddNode,
            RemoveNode,
            SelectNode,
            Clear,
            AddNodeType,
            DefaultNodeType,
            ShowPlusSigns,
            CheckBoxes,
            Sorted,
            BeforeExpand,
            CancelExpand,
            AfterExpand,
            BeforeCollapse,
            CancelCollapse,
            AfterCollapse,
            BeforeSelect,
            CancelSelect,
            AfterSelect,
            BeforeCheck,
            CancelCheck,
            AfterCheck,
            BeforeEdit,
            CancelEdit,
            AfterEdit,
            NodeAtPoint,
            LocationOnNode,
            FindNodes
        }

        private EventType m_type;
        private object m_value;
        private int m_index;

        /// <summary>
        /// Value is typed object, so a handler has to cast it to the node type it expects.
        /// </summary>
        public TreeControlArgs(EventType type, object value, int index)
        {
            Type = type;
            Value = value;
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
        /// NWTreeNode on which the event occurred
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Index of the child node where appropriate
        /// </summary>
        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }
    }
}
