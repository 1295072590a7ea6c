namespace PelvoTor.Gui.Events
{
    /// <summary>
    /// Event Arguments for logical control events
    /// </summary>
    /// <remarks>
    /// Use the Type property to determine the event type
    /// Use value for event relevant values (like new visibility state or grab position
    /// </remarks>
    public class LogicalControlArgs : System.EventArgs
    {
        /// <summary>
        /// The Get types, GetVisible and GetScreenPosition, suggest that Value is filled in by the
        /// handler, while the Set types carry the new value in.
        /// </summary>
        public enum EventType
        {
            Enabled,
            SetVisible,
            GetVisible,
            SetCursor,
            AutoSize,
            SetSize,
            GetScreenPosition,
            ToolTip,
            Refresh
        }

        private EventType m_event_type;
        private object m_value;

        /// <summary>
        /// Value is untyped, so its meaning and type depend entirely on Type.
        /// </summary>
        public LogicalControlArgs(EventType type, object value)
        {
            Type = type;
            Value = value;
        }

        /// <summary>
        /// Control event type (enabled, visible, resize etc)
        /// </summary>
        public EventType Type
        {
            get { return m_event_type; }
            set { m_event_type = value; }
        }

        /// <summary>
        /// Controls value for the event
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
