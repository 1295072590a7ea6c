namespace Autodesk.Pelvotor.Gui.Interface {
    using System;

    /// <summary>
    /// Type of command bar event.
    /// </summary>
    public enum NWCommandBarEventType : int {
        /// <summary>
        /// Docking position changed.
        /// </summary>
        DockPosition = 0
    }

    /// <summary>
    /// The command bar event args.
    /// </summary>
    public class NWCommandBarEventArgs : System.EventArgs {
        // Event type
        private NWCommandBarEventType m_event_type;

        // Old value
        private object m_old_value;

        // New value
        private object m_new_value;

        /// <summary>
        /// Initializes a new instance of the <see cref="NWCommandBarEventArgs"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="oldvalue">The oldvalue.</param>
        /// <param name="newvalue">The newvalue.</param>
        public NWCommandBarEventArgs(NWCommandBarEventType type, object oldvalue, object newvalue) {
            // The constructor goes through the public setters, so any logic later added to them
            // also runs at construction.
            EventType = type;
            OldValue = oldvalue;
            NewValue = newvalue;
        }

        /// <summary>
        /// Gets or sets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        public NWCommandBarEventType EventType {
            // Only DockPosition is defined so far, so handlers should still check the type before
            // casting OldValue and NewValue.
            get { return m_event_type; }
            set { m_event_type = value; }
        }

        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public object OldValue {
            // The values are untyped objects; for a DockPosition event a handler has to cast them
            // itself, and either may be null.
            get { return m_old_value; }
            set { m_old_value = value; }
        }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public object NewValue {
            // The setter is public, so a handler may change NewValue before later handlers see it.
            get { return m_new_value; }
            set { m_new_value = value; }
        }
    }
}
