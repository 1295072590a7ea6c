using System;

namespace PelvoTor.Gui.Events
{
	/// <summary>
	/// Logic Class sends this to PhysColorButton to affect UI
	/// </summary>
    public class ColorButtonArgs : EventArgs
	{
        /// <summary>
        /// An enumeration of event types, to tell the physical control
        /// which property to change.
        /// </summary>
        public enum EventType
        {
            ShowAutomaticButton,
            AutomaticButtonColor,
            AutomaticButtonText
        }
		private EventType m_type;
        /// <summary>
        /// Held as object so one argument type carries all three kinds of value; a Color is boxed.
        /// </summary>
        private object m_value;

		/// <summary>
		/// Constructor for the arguments sent from the Log to the
		/// PhysColorButton.  Easiest to parameterize.
		/// </summary>
        public ColorButtonArgs(EventType eventType, object value)
		{
			Type = eventType;
            Value = value;
		}

		/// <summary>
		/// Type of event.
		/// </summary>
		public EventType Type 
		{ 
            get { return m_type; } 
            set { m_type = value; } 
        }

        /// <summary>
        /// Value to change to/add.
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

	}
}
