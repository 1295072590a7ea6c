namespace PelvoTor.Gui.Events
{
    using System.Drawing;

    /// <summary>
    /// Event arguments for mouse events
    /// </summary>
    /// <remarks>
    /// The type property indicates which kind of mouse event it is.
    /// There can be multiple buttons pressed
    /// </remarks>
    public class NWMouseArgs : NWInputArgs
    {
        /// <summary>
        /// Handler includes the sender, which is needed when several controls share a handler.
        /// </summary>
        public delegate void Handler(object sender, NWMouseArgs e);

        /// <summary>
        /// The kind of mouse event
        /// </summary>
        public enum EventType
        {
            None,
            ButtonUp,
            ButtonDown,
            Click,
            DblClick,
            Wheel,
            Enter,
            Leave,
            Move,
            Hover,
        }

        /// <summary>
        /// Defaults to None so that an argument built with the parameterless constructor cannot be
        /// mistaken for a real event.
        /// </summary>
        private EventType m_type = EventType.None;
        private NWMouseButton m_button;
        /// <summary>
        /// Button is the single button that changed, while Buttons is the set held at the time;
        /// they can differ during a multi-button press.
        /// </summary>
        private NWMouseButton m_buttons;
        /// <summary>
        /// Both positions stay Point.Empty, that is (0,0), unless a caller sets them, and (0,0) is
        /// also a valid client position.
        /// </summary>
        private Point m_position = Point.Empty;
        private Point m_screen_position = Point.Empty;
        /// <summary>
        /// Signed: positive and negative values give the two wheel directions, and 0 means no wheel
        /// movement.
        /// </summary>
        private int m_wheel_move;

        public NWMouseArgs()
        {
        }

        /// <summary>
        /// Buttons, positions and wheel movement are not set here and keep their defaults.
        /// </summary>
        public NWMouseArgs(EventType type, NWMouseButton button, NWModifier modifiers)
        {
            Type = type;
            Button = button;
            Modifiers = modifiers;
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
        /// The most recent mouse button change that caused this event to occur
        /// </summary>
        public NWMouseButton Button
        {
            get { return m_button; }
            set { m_button = value; }
        }

        /// <summary>
        /// The state of all the mouse buttons when this event occurred (multiples can be held)
        /// </summary>
        public NWMouseButton Buttons
        {
            get { return m_buttons; }
            set { m_buttons = value; }
        }

        /// <summary>
        /// Position of the mouse within the client area of the control
        /// </summary>
        public Point Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        /// <summary>
        /// The position of the mouse on screen
        /// </summary>
        public Point ScreenPosition
        {
            get { return m_screen_position; }
            set { m_screen_position = value; }
        }

        /// <summary>
        /// The amount by which the mouse wheel was moved during this event (may be positive or negative)
        /// </summary>
        public int WheelMove
        {
            get { return m_wheel_move; }
            set { m_wheel_move = value; }
        }
    }
}
