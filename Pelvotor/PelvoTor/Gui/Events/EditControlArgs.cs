using System;

namespace PelvoTor.Gui.Events
{
    /// <summary>
    /// Event argument class for EditControl events
    /// </summary>
    public class EditControlArgs: System.EventArgs
    {
        // the event type
        private EventType m_event_type;
        // the generic value
        private object m_value;

        /// <summary>
        /// Initializes a new instance of the EditControlArgs class
        /// </summary>
        /// <param name="type">the edit control event type</param>
        /// <param name="value">the value of the property being changed</param>
        public EditControlArgs(EventType type, object value)
        {
            // The value's runtime type depends on the event type, and receivers must cast it to
            // match.
            Type = type;
            Value = value;
        }

        #region properties
        /// <summary>
        /// Gets or sets the event type property
        /// </summary>
        public EventType Type
        {
            get
            {
                return m_event_type;
            }
            set
            {
                m_event_type = value;
            }
        }

        /// <summary>
        /// Gets or sets the event value
        /// </summary>
        public object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }
        #endregion

        /// <summary>
        /// Enumeration of the possible event types for an EditControl
        /// </summary>
        public enum EventType
        {
            /// <summary>
            /// the argument property is a new value for the ShowInvalidDecimal property
            /// </summary>
            ShowInvalid,
            /// <summary>
            /// the argument property is a new value for the Validator property
            /// </summary>
            ValidatorChanged,
            /// <summary>
            /// the argument property is a new input mask format string
            /// </summary>
            InputMaskChanged
        }
    }
}
