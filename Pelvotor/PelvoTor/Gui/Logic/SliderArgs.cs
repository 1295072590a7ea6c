using System;

namespace PelvoTor.Gui.Logic
{
    /// <summary>
    /// Custom EventArgs class for ILogicalSlider events, 
    /// containing a type and the value.
    /// </summary>
    public class SliderArgs : EventArgs
    {
        /// <summary>
        /// Possible event types.
        /// </summary>
        public enum EventType
        {
            /// <summary>
            /// DisplayTicks event (Boolean).  True turns
            /// tick marks on, False turns them off.
            /// </summary>
            DisplayTicks,

            /// <summary>
            /// TickInterval event (double).  If greater than zero
            /// it is used as the interval for tick marks.
            /// </summary>
            TickInterval
        }

        /// <summary>
        /// Value holds a bool for DisplayTicks and a double for TickInterval; receivers must cast
        /// by Type.
        /// </summary>
        private EventType m_type;
        /// <summary>
        /// Unchecked object; null or a value of the wrong type is not rejected here.
        /// </summary>
        private object m_value;

        /// <summary>
        /// Constructs an instance of SliderArgs.
        /// </summary>
        /// <param name="type">The type of the SliderArgs event.</param>
        /// <param name="value">The data for the event</param>
        public SliderArgs(EventType type, object value)
        {
            Type = type;
            Value = value;
        }

        /// <summary>
        /// The type of the event.
        /// </summary>
        public EventType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// The data for the event.
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
