namespace PelvoTor.Gui.Events
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Event arguments for key events
    /// </summary>
    public class NWKeyArgs : NWInputArgs
    {
        /// <summary>
        /// Handler includes the sender so that a hotkey handler can tell where the key came from.
        /// </summary>
        public delegate void Handler(object sender, NWKeyArgs e);

        public enum EventType
        {
            None,
            KeyUp,
            KeyDown
        }

        private EventType m_type;
        private Keys m_key;
        /// <summary>
        /// Keys.None means no combination was recorded.
        /// </summary>
        private Keys m_key_combo = Keys.None;
        /// <summary>
        /// A handler sets this to true to stop later inputs from seeing the key.
        /// </summary>
        private bool m_suppress;

        public NWKeyArgs()
        {
        }

        /// <summary>
        /// KeyCombo and Suppress are left at their defaults, None and false.
        /// </summary>
        public NWKeyArgs(EventType type, Keys key, NWModifier modifiers)
        {
            Type = type;
            Key = key;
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
        /// The key that was pressed or released, relative to modifiers
        /// </summary>
        /// <seealso cref="NWInputArgs.Modifiers"/>
        public Keys Key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        /// <summary>
        /// Set which key specifically is down when the key press occurs
        /// </summary>
        public Keys KeyCombo
        {
            get { return m_key_combo; }
            set { m_key_combo = value; }
        }

        /// <summary>
        /// When set to true, the event will not propagate to any other user inputs. Useful for implementing "hotkey" functionality
        /// </summary>
        public bool Suppress
        {
            get { return m_suppress; }
            set { m_suppress = value; }
        }
    }
}
