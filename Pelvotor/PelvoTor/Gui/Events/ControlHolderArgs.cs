using System;

namespace PelvoTor.Gui.Events
{
    /// <summary>
    ///          Event arguments specifically for the Control Holders - this is used
    ///          for finer detail messages than can be represented by .net events.
    /// </summary>
    public class ControlHolderArgs : EventArgs
    {
        #region Event Codes

        /// <summary>
        ///          The available event types.
        /// </summary>
        public enum EventType
        {
            /// <summary>
            ///          The control holder has changed it's held control.
            ///          
            /// <remarks>Value is the control.</remarks>
            /// </summary>
            ControlChanged,
            /// <summary>
            ///          The control holder has changed the auto-scroll setting.
            ///          
            /// <remarks>Value is a boolean.</remarks>
            /// </summary>
            AutoScroll,
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// The enum member decides the type of m_value: a LogControl for ControlChanged, a boxed
        /// bool for AutoScroll.
        /// </summary>
        EventType m_type;   /// <summary> The type of the event. </summary>

        object m_value;     /// <summary> The value of the field within the event. </summary>

        #endregion

        #region Constructor

        /// <summary>
        ///          Constructor.
        /// </summary>
        /// <param name="eventType">The type of the event.</param>
        /// <param name="value">The event's value.</param>
        public ControlHolderArgs(EventType eventType, object value)
        {
            // Passes through the public setters; no check that the value matches the event type.
            Type = eventType;
            Value = value;
        }

        #endregion
        
        #region Public Event Properties

        /// <summary>
        ///          Gets or sets the type of event.
        /// </summary>
        public EventType Type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        /// <summary>
        ///          Gets or sets the value of the event parameter.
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
    }
}
